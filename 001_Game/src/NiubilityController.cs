/*
 * Moves a role by the Horizontal and Vertical axes turned by the camera's yaw, through a
 * CharacterController, and sets the Animator's BaseEvent to RUN or IDLE. The camera keeps a fixed
 * offset from the role and looks at it each frame. Start fetches the components that Update relies
 * on.
 */
using UnityEngine;

public class NiubilityController : MonoBehaviour {
	public GameObject m_role;
	public Camera m_camera;
	public float m_moveSpeed = 0.1f;
	public Vector3 m_vec3CameraRelativePos;
	public Vector3 m_vec3HeadUp;
	
	private CharacterController m_charController;
	private Animator m_animator;
	private Vector3 m_moveDirection;

	// Use this for initialization
	void Start () {
		m_moveDirection = Vector3.zero;
		//find animator
		m_animator = m_role.GetComponent<Animator>();
		//find characer_controller
		m_charController = m_role.GetComponent<CharacterController>();
		if (m_charController==null) {
			m_charController = m_role.AddComponent<CharacterController>();
		}
		
		//get position by role
		Vector3 vec3RolePosition = m_role.transform.position;
		
		//set head up
		m_vec3HeadUp = new Vector3(0.0f,0.0f,0.0f);
		// Replaces any inspector values for the head-up and camera offsets, so changes made before
		// Start are lost.
		m_vec3CameraRelativePos = new Vector3(11.48f,10.0f,-9.9f);

		m_camera.fieldOfView = 28.0f;
		//set camera
		m_camera.transform.position = vec3RolePosition + m_vec3CameraRelativePos;
		m_camera.transform.LookAt(vec3RolePosition + m_vec3HeadUp);
	}
	
	// Update is called once per frame
	void Update () {
		float horizontal = Input.GetAxis("Horizontal");
		float vertical = Input.GetAxis("Vertical");

		if (horizontal != 0 || vertical != 0) {//is moving
			//walking
			m_moveDirection.x = horizontal;
			m_moveDirection.z = vertical;

			//calc angle
			float angle = m_camera.transform.rotation.eulerAngles.y;
			// Turns input about world up by the camera's yaw, so Vertical moves along the camera's
			// facing; at yaw 90, input (0,0,1) becomes (1,0,0).
			m_moveDirection = Quaternion.AngleAxis(angle, Vector3.up) * m_moveDirection;

			//move
			m_charController.Move(m_moveDirection * m_moveSpeed);
			//set animation
			m_animator.SetInteger("BaseEvent",ENTITY_SM_STATUS.RUN);
		} else {//is standing
			//set animation
			m_animator.SetInteger("BaseEvent",ENTITY_SM_STATUS.IDLE);
		}

		// Read after the move so the camera follows this frame's position.
		Vector3 vec3RolePosition = m_role.transform.position;
		m_camera.transform.position = vec3RolePosition + m_vec3CameraRelativePos;
		m_camera.transform.LookAt(vec3RolePosition + m_vec3HeadUp);

	}
}
