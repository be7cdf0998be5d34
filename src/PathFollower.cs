/*
 * Walks a NavMeshAgent through the nodes of a PathingGroup, idling at each one. Start aims the
 * agent at node 0. FixedUpdate counts that node's idle time down only while the object is within
 * m_RetargetDistance of it. UpdatePathInfo then picks the next index by the group's pathing mode
 * and sets the new destination.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.NavMeshAgent))]
public class PathFollower : MonoBehaviour {
	[SerializeField]
	private PathingGroup m_PathToUse;
	[SerializeField]
	private float m_RetargetDistance = 1.0f;
	[SerializeField]
	private float m_WalkSpeed = 2.0f;
	[SerializeField]
	private bool m_StartAtFirstTarget;

	private NavMeshAgent m_Agent;
	private int m_CurrentNodeTarget = 0;
	private PathNode m_CurrentNode;
	private float m_Timer = 0;
	private bool m_PatrolForwards = true;

	private void Start() {
		m_Agent = GetComponent<NavMeshAgent>();
		m_Agent.speed = m_WalkSpeed;

		// Either way node 0 is the first target, so the group's Nodes list must already be filled
		// and non-empty here; the flag only decides whether to teleport onto it first.
		if (m_StartAtFirstTarget) {
			m_CurrentNode = m_PathToUse.Nodes[0];
			transform.position = m_CurrentNode.transform.position;
			m_Agent.SetDestination(m_CurrentNode.transform.position);
		}
		else {
			m_CurrentNode = m_PathToUse.Nodes[0];
			m_Agent.SetDestination(m_CurrentNode.transform.position);
		}
		// The first node is idled at like the others.
		m_Timer = m_CurrentNode.m_TimeToIdleAtNode;
	}

	private void FixedUpdate() {
		if (m_CurrentNode != null) {
			if (Vector3.Distance(transform.position, m_CurrentNode.transform.position) <= m_RetargetDistance) {
				m_Timer -= Time.fixedDeltaTime;

				if (m_Timer <= 0) {
					UpdatePathInfo();
				}
			}
		}
	}

	private void UpdatePathInfo() {
		if (m_PathToUse != null) {
			// With 4 nodes in Patrolling mode the order is 0,1,2,3,2,1,0,1. Stepping past 3 gives
			// 4, which becomes 2 going backwards; stepping below 0 gives -1, which becomes 1 going
			// forwards.
			int newTarget = m_CurrentNodeTarget + (m_PatrolForwards ? 1 : -1);

			if (newTarget == -1) {
				newTarget = 1;
				m_PatrolForwards = true;
			}
			if (newTarget >= m_PathToUse.Nodes.Count) {
				if (m_PathToUse.PathingMode == ePathingMode.Single) {
					// Destroy this controlling script
					Destroy(this);

					return;
				}
				else if (m_PathToUse.PathingMode == ePathingMode.Patrolling) {
					newTarget = m_PathToUse.Nodes.Count - 2;

					m_PatrolForwards = false;
				}
				else if (m_PathToUse.PathingMode == ePathingMode.Looping)
					newTarget = 0;
			}
			m_CurrentNode = m_PathToUse.Nodes[newTarget];
			m_CurrentNodeTarget = newTarget;
			m_Timer = m_CurrentNode.m_TimeToIdleAtNode;
			m_Agent.SetDestination(m_CurrentNode.transform.position);
		}
	}
}
