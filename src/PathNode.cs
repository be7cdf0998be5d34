/*
 * Marks a path point; PathFollower idles m_TimeToIdleAtNode seconds within retarget range before
 * moving on.
 */
using UnityEngine;

public class PathNode : MonoBehaviour {
	public float m_TimeToIdleAtNode;
}
