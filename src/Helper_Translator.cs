/*
 * Moves and/or rotates the object from a start pose to an end pose over TransitionTime. An
 * AnimationCurve shapes the progress. When the time runs out, the completion callback fires once,
 * and the component can optionally remove itself.
 */
using UnityEngine;

public class Helper_Translator : MonoBehaviour
{
	// -- Members
	public bool m_DeleteScriptWhenFinished;

	// Position
	[Header("Position")]
	public bool m_UsePosition = true;
	public float m_TransitionTime = 0.5f;
	public Vector3 m_StartLocation;
	public Vector3 m_EndLocation;
	public AnimationCurve m_PosTransition;

	// Rotation
	[Header("Rotation")]
	public bool m_UseRotation = false;
	public Quaternion m_StartRotation;
	public Quaternion m_EndRotation;
	public AnimationCurve m_RotTransition;

	// Internal
	private bool m_IsFinished;
	private float m_TransitionTimer;
	private System.Action m_CompletionAction;

	// -- Core Functions
	private void Update()
	{
		// Update Timer
		m_TransitionTimer += Time.deltaTime;


		// Update Position
		if (m_UsePosition)
		{
			// Progress is timer/TransitionTime, e.g. 0.25 s of 0.5 s evaluates the curve at 0.5.
			// The curve's output is what Lerp blends by.
			gameObject.transform.position = Vector3.Lerp(m_StartLocation, m_EndLocation, m_PosTransition.Evaluate(m_TransitionTimer / m_TransitionTime));
		}

		// Update Rotation
		if (m_UseRotation)
		{
			gameObject.transform.rotation = Quaternion.Lerp(m_StartRotation, m_EndRotation, m_RotTransition.Evaluate(m_TransitionTimer / m_TransitionTime));
		}

		// Completion
		if (m_TransitionTimer >= m_TransitionTime && m_IsFinished == false)
		{
			// The flag keeps the callback and self-destruction to a single run, even though the
			// timer keeps growing past TransitionTime.
			m_IsFinished = true;

			if (m_CompletionAction != null)
			{
				m_CompletionAction();
			}

			if (m_DeleteScriptWhenFinished)
			{
				// Destroy(this) removes only this component, leaving the GameObject in its final
				// pose.
				Destroy(this);
			}
		}
	}

	// -- Sets the function to be called when completing translation
	public void SetCompletionFunction(System.Action a_Action)
	{
		m_CompletionAction = a_Action;
	}
}
