// Stand-in for the Unity engine, written from what src/, the example and the tests call: the
// built-in components. Nothing is drawn or played: what a screen or a speaker would show is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Behaviour { }

	public class Camera : Behaviour { }

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1.0f;
	}

	/// <summary>
	/// Remembers the parameters it is given.
	/// </summary>
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

		public void SetBool(string a_Name, bool a_Value)
		{
			m_Bools[a_Name] = a_Value;
		}

		public bool GetBool(string a_Name)
		{
			return m_Bools.TryGetValue(a_Name, out bool value) && value;
		}

		internal override Component Copy()
		{
			Animator copy = (Animator)base.Copy();
			copy.m_Bools = new Dictionary<string, bool>(m_Bools);
			return copy;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string a_Name)
		{
			name = a_Name;
		}
	}

	/// <summary>
	/// Keeps every clip it is asked to play.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private readonly List<AudioClip> m_PlayedClips = new List<AudioClip>();

		public List<AudioClip> PlayedClips { get { return m_PlayedClips; } }

		public void PlayOneShot(AudioClip a_Clip)
		{
			m_PlayedClips.Add(a_Clip);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = string.Empty;
	}
}
