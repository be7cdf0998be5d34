using UnityEngine;

/// <summary>
/// Follows in edit mode too. Only position is matched, and rotation is left alone.
/// </summary>
[ExecuteInEditMode]
public class ObjectAligner : MonoBehaviour
{
	// -- Members
	public GameObject m_ObjectToAlign;
	public Vector3 m_Offset;

	// -- Main Functions
	private void Update()
	{
		// Only when an object is assigned
		if(m_ObjectToAlign != null)
		{
			// Move object
			gameObject.transform.position = m_ObjectToAlign.transform.position + m_Offset;
		}
	}
}
