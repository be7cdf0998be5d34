using UnityEngine;

/// <summary>
/// Runs in the editor, so ticking m_CreateTarget spawns one hidden cube at this pose.
/// </summary>
[ExecuteInEditMode]
public class Helper_TargetCreator : MonoBehaviour
{
	// -- Members
	public bool m_CreateTarget;

	// -- Main Functions
	private void Update()
	{
		if (m_CreateTarget)
		{
			// Only want to create one on function call
			m_CreateTarget = false;

			GameObject pTarget = GameObject.CreatePrimitive(PrimitiveType.Cube);
			pTarget.GetComponent<Renderer>().enabled = false;
			pTarget.transform.position = gameObject.transform.position;
			pTarget.transform.rotation = gameObject.transform.rotation;
			pTarget.transform.name = "Target";
		}
	}
}
