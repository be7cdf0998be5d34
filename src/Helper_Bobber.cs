/*
 * Moves the object along an axis on a sine wave around its starting local position, advancing once
 * per physics step.
 */
using UnityEngine;

public class Helper_Bobber : MonoBehaviour
{
	// -- Members
	public Vector3 m_Axis = Vector3.up;
	public float m_HalfDistance = 100f;
	public float m_CycleOffset = 0.0f;
	public float m_CycleTime = 5.0f;
	private float m_CycleTimer;
	private Vector3 m_PositionOffset = Vector3.zero;
	private float m_TwoPi = Mathf.PI * 2.0f;

	// -- Main Functions
	private void Start()
	{
		m_PositionOffset = gameObject.transform.localPosition;
		m_CycleTimer += m_CycleOffset;
	}

	// -- Physics Update
	private void FixedUpdate()
	{
		// Update Timer
		m_CycleTimer += Time.fixedDeltaTime;

		// Reset timer
		if (m_CycleTimer >= m_CycleTime)
		{
			// Subtracting instead of zeroing keeps any overshoot, so the wave does not drift.
			m_CycleTimer -= m_CycleTime;
		}
		
		// Move object
		gameObject.transform.localPosition = ((m_Axis * (Mathf.Sin(TimeToPie()) * m_HalfDistance)) + m_PositionOffset);
	}

	// -- Helper
	private float TimeToPie()
	{
		// Maps the timer onto one full radian cycle, e.g. timer 1.25 of 5 gives 0.25 → π/2, so sin
		// is 1 and the object sits HalfDistance along the axis.
		return (Mathf.Lerp(0, m_TwoPi, (m_CycleTimer / m_CycleTime)));
	}
}
