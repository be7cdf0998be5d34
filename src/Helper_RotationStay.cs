/*
 * Holds the world rotation captured at Start, so parent rotation cannot turn this object.
 */
using UnityEngine;

public class Helper_RotationStay : MonoBehaviour
{
	// -- Members
	private Quaternion m_Rotation = Quaternion.identity;

	// -- Main Functions
	private void Start()
	{
		m_Rotation = gameObject.transform.rotation;
	}

	private void Update()
	{
		gameObject.transform.rotation = m_Rotation;
	}
}
