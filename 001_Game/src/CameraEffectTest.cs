/*
 * Debug panel for the FbCamera on the same GameObject. OnGUI draws a column of buttons that start
 * shakes, recoils, and tweens of the focus offset, distance, angles and FOV, using the Inspector
 * fields. A shake runs along one of three directions: ShakingDirection, CameraSystemShakingDir
 * mapped onto the camera's own axes, or a random unit direction when RandomDirection is set.
 * Pressing J dispatches a weapon-swap request through the game dispatcher.
 */
using UnityEngine;

public class CameraEffectTest : MonoBehaviour 
{
	//震动
	public Vector3 ShakingDirection = Vector3.one;
	
	//相机局部坐标系的震动方向
	public Vector3 CameraSystemShakingDir = Vector3.one;
	
	//是否随机方向
	public bool RandomDirection = false;
	
	//强度
	public float A = 0.05f;
	//频率
	public float T = 0.15f;
	/// <summary>
	/// Passed as the last argument of every shake and recoil call.
	/// </summary>
	public float psi = 0;
	//时间
	public float time = 5;
	
	//目标焦点
	public Vector3 TargetFocusPoint = Vector3.one;
	/// <summary>
	/// Duration handed to FocusPointOffsetTweening; each later *Time field is likewise the duration
	/// for its matching tween.
	/// </summary>
	public float FocusPointTime = 10f;
	
	//目标视距
	public float TargetMagnitude = 8.0f;
	public float MagnitudeTime = 2;
	
	//目标水平角
	public float TargetHorizontalAngle = 100f;
	public float HorizontalTime = 2;
	
	//目标垂直角
	public float TargetVerticalAngle = 20;
	public float VerticalTime = 2;
	
	//目标视野角
	public float TargetFOV = 45;
	public float FOVTime = 2;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( Input.GetKeyDown(KeyCode.J) )
		{
			Engine.GameDispatcher.Dispatch( Engine.CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_REQUEST );
		}
		
	}
	
	void OnGUI()
	{
		// Looked up on every OnGUI pass; the buttons assume an FbCamera is present on this
		// GameObject.
		FbCamera cameraCtrl = gameObject.GetComponent<FbCamera>();
		// Each button is 30 pixels tall and kHeight advances 40 per button, so the buttons stack
		// at y = 10, 50, 90 and so on, with 10-pixel gaps.
		float kHeight = 10;
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "增加带衰减的振动" ) )
		{
			if( !RandomDirection )
			{
				// The fixed direction is passed as set in the Inspector, without normalizing.
				cameraCtrl.AddAttenuationSimpleHarmonicMotion( ShakingDirection, time, A, T, psi );
			}
			else
			{
				// Each component is drawn from [-1, 1] and the vector is normalized, so only the
				// direction is random; for example, (0.5, -0.5, 0) becomes about (0.71, -0.71, 0).
				Vector3 direction = new Vector3( Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ) );
				cameraCtrl.AddAttenuationSimpleHarmonicMotion( direction.normalized, time, A, T, psi );
			}
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "增加不带衰减的振动" ) )
		{
			if( !RandomDirection )
			{
				cameraCtrl.AddSimpleHarmonicMotion( ShakingDirection, time, A, T, psi );
			}
			else
			{
				Vector3 direction = new Vector3( Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ) );
				cameraCtrl.AddSimpleHarmonicMotion( direction.normalized, time, A, T, psi );
			}
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "增加后座力" ) )
		{
			if( !RandomDirection )
			{
				// Recoil takes no duration, unlike the two shake calls.
				cameraCtrl.AddRecoil( ShakingDirection, A, T, psi );
			}
			else
			{
				Vector3 direction = new Vector3( Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ) );
				cameraCtrl.AddRecoil( direction.normalized, A, T, psi );
			}
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "增加相机平面带衰减的振动" ) )
		{
			Vector3 direction;
			
			if( !RandomDirection )
			{
				// Maps CameraSystemShakingDir onto the camera's right, up and forward axes; for
				// example, (0, 1, 0) shakes along the camera's up vector whatever its rotation.
				direction = camera.transform.right * CameraSystemShakingDir.x + camera.transform.up * CameraSystemShakingDir.y + camera.transform.forward * CameraSystemShakingDir.z;
			}
			else
			{
				direction = new Vector3( Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ) );
			}
			cameraCtrl.AddAttenuationSimpleHarmonicMotion( direction.normalized, time, A, T, psi ); 
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "增加相机平面不带衰减的振动" ) )
		{
			Vector3 direction;
			
			if( !RandomDirection )
			{
				direction = camera.transform.right * CameraSystemShakingDir.x + camera.transform.up * CameraSystemShakingDir.y + camera.transform.forward * CameraSystemShakingDir.z;
			}
			else
			{
				direction = new Vector3( Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ) );
			}
			cameraCtrl.AddSimpleHarmonicMotion( direction.normalized, time, A, T, psi );
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "增加相机平面的后座力" ) )
		{
			Vector3 direction;
			
			if( !RandomDirection )
			{
				direction = camera.transform.right * CameraSystemShakingDir.x + camera.transform.up * CameraSystemShakingDir.y + camera.transform.forward * CameraSystemShakingDir.z;
			}
			else
			{
				direction = new Vector3( Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ), Random.Range( -1.0f, 1.0f ) );
			}
			cameraCtrl.AddRecoil( direction.normalized, A, T, psi );
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "缓动至目标焦点偏移量" ) )
		{
			// The delegate is given to the tween and, when invoked, sets FollowingFocusTarget to
			// true.
			FbCamera.STATE_TWEENING_CALLBACK mm = delegate( object param )
			{
				cameraCtrl.FollowingFocusTarget = true;
			};
			
			cameraCtrl.FocusPointOffsetTweening( TargetFocusPoint, FocusPointTime, mm, null );
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "缓动至目标Magnitude" ) )
		{
			cameraCtrl.MagnitudeTweening( TargetMagnitude, MagnitudeTime );
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "缓动至目标HorizontalAngle" ) )
		{
			cameraCtrl.HorizontalAngleTweening( TargetHorizontalAngle, HorizontalTime );
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "缓动至目标VerticalAngle" ) )
		{
			cameraCtrl.VerticalAngleTweening( TargetVerticalAngle, VerticalTime );
		}
		kHeight += 40;
		
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "缓动至目标FOV" ) )
		{
			cameraCtrl.FOVTweening( TargetFOV, FOVTime );
		}
		kHeight += 40;
	}
}
