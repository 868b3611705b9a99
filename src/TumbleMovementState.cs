/*
 * Runs a one-second tumble driven by the controller. Horizontal speed bleeds off while grounded,
 * gravity applies every frame, and depth is held at zero. When the time runs out, control always
 * passes to a freefall state.
 */
using UnityEngine;

public class TumbleMovementState: MovementState {
	
	private PugMovementController m_parent;
	private CharacterController m_controller;
	private float m_speed;
	private float m_tripTimeLeft;
	
	public TumbleMovementState(PugMovementController parent, CharacterController controller) {
		m_parent = parent;
		m_controller = controller;
	}
	
	public override string id { get { return "tumble"; } }
	
	public override void Init() {
		FlopMovementState.successfulChainedFlops = 0;
		movementDirection = m_parent.moveDirection;
		m_tripTimeLeft = 1.0f;
		// Only the horizontal component is kept as the tumble speed; vertical motion comes from
		// gravity alone.
		m_speed = movementDirectionX;
	}
	
	public override void FrameUpdate() {
		
		m_tripTimeLeft -= Time.deltaTime;
		
		if (m_controller.isGrounded) {
			// While grounded, speed falls by 5000 units per second, so 1000 reaches zero in 0.2
			// seconds. Zeroing Y stops gravity from building up while on the ground.
			m_speed = Mathf.MoveTowards(m_speed, 0.0f, 5000.0f * Time.deltaTime);
			movementDirectionX = m_speed;
			movementDirectionY = 0.0f;
		}

		movementDirectionY -= Time.deltaTime * m_parent.gravity;
		// Subtracting z times forward, unscaled, moves the character back to z = 0 within this one
		// call.
		m_controller.Move(movementDirection * Time.deltaTime -  m_controller.transform.position.z*Vector3.forward);

		if (m_tripTimeLeft <= 0.0f) {
			m_parent.ChangeMovementState(new FreefallMovementState(m_parent, m_controller));
			return;
		}
	}
	
	public override void Exit() {
		m_parent.moveDirection = movementDirection;
	}
}
