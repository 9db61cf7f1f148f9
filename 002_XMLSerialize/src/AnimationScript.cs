/*
 * Moves its object every frame in one of three ways chosen by type: back and forth along a line,
 * orbiting a centre point, or spinning about an axis. Start takes the current position as the line
 * start and places the orbit centre circleSize away along the chosen axis. ExecuteInEditMode lets
 * this also run in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimationScript : MonoBehaviour
{
	// circle loop
	// rotate once or loop

	[HideInInspector]public bool loop = true;
	[HideInInspector]public float speed = 0.01f;
	[HideInInspector]public string strSoundName = string.Empty;

	[HideInInspector]public Vector3 rotateVector;
	[HideInInspector]public double rotateTime;
	[HideInInspector]public double originalTime;
	[HideInInspector]public bool isRecord;
	[HideInInspector]public ENUM_ANIMATION_SCRIPT type;
	[HideInInspector]public Vector3 fromVec;
	[HideInInspector]public Vector3 toVec;
	[HideInInspector]public float circleSize;
	[HideInInspector]public ENUM_DIRECTION direction;
	private Vector3 m_vec3Position;
	private Vector3 lineAddVec = Vector3.zero;
	private Vector3 currenLineVec;
	void Start ()
	{
		fromVec = transform.position;
		currenLineVec = fromVec;
		m_vec3Position = fromVec;
		switch(direction)
		{
		case ENUM_DIRECTION.X:
			m_vec3Position.x = fromVec.x + circleSize;
			break;
		case ENUM_DIRECTION.Y:
			m_vec3Position.y = fromVec.y + circleSize;
			break;
		case ENUM_DIRECTION.Z:
			m_vec3Position.z = fromVec.z + circleSize;
			break;
		}
	}

	void Update ()
	{
		switch(type)
		{
		case ENUM_ANIMATION_SCRIPT.LINE:
			OnLine();
			break;
		case ENUM_ANIMATION_SCRIPT.CIRCLE:
			OnCircle();
			break;
		case ENUM_ANIMATION_SCRIPT.ROTATE:
			OnRotate();
			break;
		}
	}

	void OnLine()
	{
		if(fromVec == toVec)
		{
			return;
		}
		if(lineAddVec == Vector3.zero)
		{
			// A step of length speed per frame toward toVec. It is rebuilt after each swap because
			// the swap resets it to zero.
			lineAddVec = (toVec - fromVec).normalized * speed;
		}
		// Within one step of the target the object stops advancing. Looping swaps from and to,
		// using lineAddVec as a temporary. Otherwise fromVec equals toVec, so later frames return
		// at the first check.
		if(Vector3.Distance(gameObject.transform.position , toVec) <= Vector3.Magnitude(lineAddVec))
		{
			if(loop)
			{
				lineAddVec = fromVec;
				fromVec = toVec;
				toVec = lineAddVec;
				lineAddVec = Vector3.zero;
			}
			else
			{
				fromVec = toVec;
			}
		}
		else
		{
			gameObject.transform.position += lineAddVec;
		}
	}

	void OnCircle()
	{
		switch(direction)
		{
		case ENUM_DIRECTION.X:
			// speed is in degrees per second around the centre set in Start.
			gameObject.transform.RotateAround(m_vec3Position, Vector3.up, Time.deltaTime * speed);
			break;
		case ENUM_DIRECTION.Y:
			gameObject.transform.RotateAround(m_vec3Position, Vector3.right, Time.deltaTime * speed);
			break;
		case ENUM_DIRECTION.Z:
			gameObject.transform.RotateAround(m_vec3Position, Vector3.up, Time.deltaTime * speed);
			break;
		}
	}

	void OnRotate()
	{
		switch(direction)
		{
		case ENUM_DIRECTION.X:
			rotateVector = Vector3.right;
			break;
		case ENUM_DIRECTION.Y:
			rotateVector = Vector3.up;
			break;
		case ENUM_DIRECTION.Z:
			rotateVector = Vector3.forward;
			break;
		}

		if(loop)
		{
			gameObject.transform.Rotate(rotateVector * Time.deltaTime * speed);
			// Cleared so that turning loop off later restarts the one-turn timer.
			isRecord = false;
		}
		else
		{
			if(!isRecord)
			{
				originalTime = System.DateTime.Now.Ticks;
				// Ticks are 100 ns, so this is 360/speed seconds, one full turn at speed degrees
				// per second; speed 30 gives 12 s, 120,000,000 ticks.
				rotateTime = 360/speed*10000000;
				isRecord = true;
			}
			if(System.DateTime.Now.Ticks - originalTime < rotateTime )
			{
				gameObject.transform.Rotate(rotateVector * Time.deltaTime * speed);
			}
		}
	}

}
