/*
 * Keeps the character pinned near a rigidbody while riding it, for at most one second. Each frame
 * it pulls the controller toward a point above the rigidbody's center of mass. A jump press hands
 * control to a jump state; running out of time or losing the rigidbody hands control to a run
 * state. The parent's move direction is read on entry and written back on exit.
 */
using UnityEngine;

public class RunOnTireMovementState: MovementState {
	
	private PugMovementController m_parent;
	private CharacterController m_controller;
	private float m_tripTimeLeft;
	private Rigidbody m_tireRigidbody;
	
	public RunOnTireMovementState(PugMovementController parent, CharacterController controller, Rigidbody tireToRunOn) {
		m_parent = parent;
		m_controller = controller;
		m_tireRigidbody = tireToRunOn;
		// The one-second budget is set here, not in Init, so it is not reset if Init runs again.
		m_tripTimeLeft = 1.0f;
	}
	
	public override string id { get { return "tire"; } }
	
	public override void Init() {
		FlopMovementState.successfulChainedFlops = 0;
		movementDirection = m_parent.moveDirection;
	}
	
	public override void FrameUpdate() {
		
		m_tripTimeLeft -= Time.deltaTime;

		if (m_tireRigidbody != null) {
			// The step limit of 256 is per frame and not scaled by deltaTime: a character 300
			// units from the target moves 256 this frame and the remaining 44 the next.
			m_controller.transform.position = Vector3.MoveTowards(m_controller.transform.position, m_tireRigidbody.worldCenterOfMass + new Vector3(0, 225, 0),256);
		}

		if (m_parent.input.jumpDown) {
			m_parent.ChangeMovementState(new JumpUpMovementState(m_parent, m_controller));
			return;
		}

		// This is checked after the jump test, so a jump on the final frame still wins. A
		// destroyed rigidbody also compares equal to null in Unity.
		if (m_tripTimeLeft <= 0.0f || m_tireRigidbody == null) {
			m_parent.ChangeMovementState(new RunMovementState(m_parent, m_controller));
			return;
		}
	}
	
	public override void Exit() {
		m_parent.moveDirection = movementDirection;
	}
}
