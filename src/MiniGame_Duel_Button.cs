/*
 * Fades a set of lights up while the mouse is over this object and down after it leaves, and
 * passes clicks on to the duel mini-game as this button's name. Start takes the first light's
 * intensity as the full level and switches all lights off. Update then moves one shared level
 * toward full or zero and copies it to every light.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniGame_Duel_Button : MonoBehaviour {
	public MiniGame_Duel m_MiniGameController;
	public string m_ButtonName = string.Empty;
	public List<Light> m_Lights;
	private float m_LightLevel;
	private float m_LightLevelTarget;
	private bool m_LightShouldBeOn;

	private void Start() {
		if (m_Lights != null) {
			if (m_Lights.Count > 0) {
				m_LightLevelTarget = m_Lights[0].intensity;
			}
			foreach (Light light in m_Lights) {
				light.intensity = 0.0f;
			}
		}
	}

	private void Update() {
		if (m_LightShouldBeOn) {
			if (m_LightLevel != m_LightLevelTarget) {
				// The rate is target/0.25 per second, so a full fade takes 0.25 s in either
				// direction; a target of 2 moves 8 per second, about 0.13 per frame at 60 fps.
				m_LightLevel = Mathf.MoveTowards(m_LightLevel, m_LightLevelTarget, Time.deltaTime * (m_LightLevelTarget / 0.25f));
				foreach (Light light in m_Lights) {
					light.intensity = m_LightLevel;
				}
			}
		}
		else {
			if (m_LightLevel != 0.0f) {
				m_LightLevel = Mathf.MoveTowards(m_LightLevel, 0.0f, Time.deltaTime * (m_LightLevelTarget / 0.25f));
				foreach (Light light in m_Lights) {
					light.intensity = m_LightLevel;
				}
			}
		}
	}

	private void OnMouseDown() {
		if (m_MiniGameController != null) {
			m_MiniGameController.ButtonInput(m_ButtonName);
		}
	}

	private void OnMouseEnter() {
		m_LightShouldBeOn = true;
	}

	private void OnMouseExit()
	{
		m_LightShouldBeOn = false;
	}
}
