using UnityEngine;
using System.Collections.Generic;

public class Flasher : MonoBehaviour
{
	// -- Flash Class
	[System.Serializable]
	public class sFlash
	{
		/// <summary>
		/// Seconds shown and hidden for one step of the pattern.
		/// </summary>
		public float Active;
		public float Inactive;
	}


	// -- Members
	public List<GameObject> m_Objects;
	public bool m_FlashSelf;
	public float m_StartDelay = 0.0f;
	public sFlash[] m_FlashPattern;

	private float m_Timer = 0.0f;
	private int m_CurrentPattern;
	private bool m_CurrentlyActiveState = true;

	// -- Main Functions
	private void Start()
	{
		// The first switch-off waits for the start delay, not the first step's Active time.
		m_Timer = m_StartDelay;
	}
	
	private void Update()
	{
		// Return if no objects assigned and not flashing self
		if (m_Objects == null || m_Objects.Count == 0)
		{
			if (m_FlashSelf == false)
			{
				return;
			}
		}

		// Return if no patterns to run
		if (m_FlashPattern == null || m_FlashPattern.Length == 0)
		{
			return;
		}

		// Update timer
		m_Timer -= Time.deltaTime;

		// Check if timer is done
		if (m_Timer <= 0.0f)
		{
			// Change state depending on current state
			if (m_CurrentlyActiveState)
			{
				// With m_FlashSelf set, only this object's Renderer is toggled and m_Objects is
				// ignored.
				if (m_FlashSelf)
				{
					Renderer self = GetComponent<Renderer>();
					self.enabled = false;
				}
				else
				{
					foreach (GameObject current in m_Objects)
					{
						current.SetActive(false);
					}
				}

				// Add inactive time to timer
				m_Timer += m_FlashPattern[m_CurrentPattern].Inactive;
				// Times are added rather than assigned, so frame overshoot carries into the next
				// phase.
				m_CurrentlyActiveState = false;
			}
			else
			{
				// Increment current pattern
				m_CurrentPattern++;

				// Reset to 0 if current pattern is more than patterns held in array
				if (m_CurrentPattern >= m_FlashPattern.Length)
				{
					// After the last step the pattern wraps to the first.
					m_CurrentPattern = 0;
				}

				if (m_FlashSelf)
				{
					Renderer self = GetComponent<Renderer>();
					self.enabled = true;
				}
				else
				{
					foreach (GameObject current in m_Objects)
					{
						current.SetActive(true);
					}
				}

				// Add active time to timer
				m_Timer += m_FlashPattern[m_CurrentPattern].Active;
				m_CurrentlyActiveState = true;
			}
		}
	}
}
