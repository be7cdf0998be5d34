/*
 * Runs in the editor too, copying this object's world position and rotation onto the target every
 * frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Helper_TargetUpdater : MonoBehaviour
{
	// -- Members
	public GameObject m_Target;

	// -- Main Functions
	private void Update()
	{
		if(m_Target != null)
		{
			m_Target.transform.position = gameObject.transform.position;
			m_Target.transform.rotation = gameObject.transform.rotation;
		}
	}
}
