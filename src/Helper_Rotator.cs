/*
 * Spins this object around one local axis at RotationSpeed degrees per second. Each physics step
 * applies fixedDeltaTime × speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Helper_Rotator : MonoBehaviour
{
	// -- Enums
	public enum eRotationAxis
	{
		X,
		Y,
		Z,
	}

	public enum eRotationMode
	{
		SELF,
		ALL_CHILDREN,
		SPECIFIC_CHILD,
	}


	// -- Members
	public eRotationAxis m_RotationAxis = eRotationAxis.Y;
	public float m_RotationSpeed = 30.0f;
	private eRotationMode m_RotationMode = eRotationMode.SELF;
	private List<GameObject> m_ObjectsToRotate;

	// -- Main Functions
	private void Start()
	{
		// Initialise
		m_ObjectsToRotate = new List<GameObject>();

		// The mode is private and starts as SELF, so only this object is added to the list.
		switch(m_RotationMode)
		{
		case eRotationMode.SELF:
			m_ObjectsToRotate.Add(this.gameObject);
			break;
		case eRotationMode.ALL_CHILDREN:
			break;
		case eRotationMode.SPECIFIC_CHILD:
			break;
		}
	}

	// -- Physics Update
	private void FixedUpdate()
	{
		switch(m_RotationAxis)
		{
		case eRotationAxis.X:
			// With the default 30 and a 0.02 step, each call turns the object 0.6 degrees.
			transform.Rotate(Time.fixedDeltaTime * m_RotationSpeed, 0.0f, 0.0f, Space.Self);
			break;
		case eRotationAxis.Y:
			transform.Rotate(0.0f, Time.fixedDeltaTime * m_RotationSpeed, 0.0f, Space.Self);
			break;
		case eRotationAxis.Z:
			transform.Rotate(0.0f, 0.0f, Time.fixedDeltaTime * m_RotationSpeed, Space.Self);
			break;
		}
	}
}
