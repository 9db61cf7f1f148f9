/*
 * Debug component that exposes the boss show-up camera timings in the Inspector, copies them into
 * the camera manager singleton every frame, and draws a button that plays the show-up motion for
 * this GameObject's entity.
 */
using UnityEngine;

public class BossShowupTest : MonoBehaviour 
{
	/// <summary>
	/// The starting values are read from the camera manager singleton when the component is
	/// constructed.
	/// </summary>
	public float Step1Time = CameraManager.CameraMgr.Instance.Step1Time;
	public float DelayTime = CameraManager.CameraMgr.Instance.DelayTime;
	public float Step2Time = CameraManager.CameraMgr.Instance.Step2Time;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		CameraManager.CameraMgr.Instance.Step1Time = Step1Time;
		CameraManager.CameraMgr.Instance.DelayTime = DelayTime;
		CameraManager.CameraMgr.Instance.Step2Time = Step2Time;
	}
	
	void OnGUI()
	{
		float kHeight = 10;
		if( GUI.Button( new Rect( 10, kHeight, 200, 30 ), "Do Boss Show Up Motion Set" ) )
		{
			EntityBase entity = EntityManager.Instance.GetEntityByGameObject(gameObject);
			CameraManager.CameraMgr.Instance.BossShowUp( entity );
		}
		kHeight += 40;	
	}
}
