/*
 * Moves a NavMeshAgent to random nearby points and waits a random time after each arrival.
 * FixedUpdate counts the wait down only while the agent has no path, then GetNewTarget picks the
 * next point.
 */
using UnityEngine;

public class Wander : MonoBehaviour {
	public float m_MinWaitTime;
	public float m_MaxWaitTime = 15.0f;
	public float m_MinWanderingDistance = 1.0f;
	public float m_MaxWanderingDistance = 10.0f;

	private NavMeshAgent m_Agent;
	private float m_Timer;

	/////////////////////////////////

	private void Start() {
		m_Agent = GetComponent<NavMeshAgent>();
	}

	//////////////////////////////////

	private void FixedUpdate() {
		if (m_Agent != null && !m_Agent.hasPath) {
			if (m_Timer > 0.0f) {
				m_Timer -= Time.fixedDeltaTime;
			}
			else {
				GetNewTarget();
			}
		}
	}

	//////////////////////////////////

	private void GetNewTarget() {
		// Makes up to 30 tries, each with a random direction that can point up or down and a
		// random distance between the limits. A try is accepted if the NavMesh has a point within
		// 10 units of it in any area. If every try fails, the timer stays at or below zero and the
		// search repeats next step.
		for (int i = 0; i < 30; ++i) {
			Vector3 pos = transform.position + Random.onUnitSphere * UnityEngine.Random.Range(m_MinWanderingDistance, m_MaxWanderingDistance);

			NavMeshHit hit;
			if (NavMesh.SamplePosition(pos, out hit, 10.0f, -1)) {
				m_Agent.SetDestination(pos);
				m_Timer = UnityEngine.Random.Range(m_MinWaitTime, m_MaxWaitTime);
				break;
			}
		}
	}
}
