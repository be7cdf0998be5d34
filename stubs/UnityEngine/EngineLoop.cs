// Stand-in for the Unity engine, written from what src/, the example and the tests call: the loop
// that plays the host, and time, keys, the application and the log. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Plays the host: each Step is one frame of the scene.
	/// </summary>
	public static class EngineLoop
	{
		// -- Coroutine Class
		private class Routine
		{
			public MonoBehaviour m_Owner;
			public IEnumerator m_Body;
			public int m_Frame;
			public float m_ResumeTime;
		}

		// -- Members
		private static readonly List<GameObject> m_Objects = new List<GameObject>();
		private static readonly List<Object> m_PendingDestroy = new List<Object>();
		private static readonly List<Routine> m_Routines = new List<Routine>();
		private static float m_FixedTimer;
		private static int m_Frame;
		internal static bool m_QuitRequested;

		// -- Getters/Setters
		/// <summary>
		/// Set once Application.Quit has been called; the host then ends the loop.
		/// </summary>
		public static bool QuitRequested { get { return m_QuitRequested; } }

		// -- Main Functions
		/// <summary>
		/// One frame of a_DeltaTime seconds, with the named keys ("a", "escape", "return") pressed:
		/// Start, each elapsed fixed step with its physics, Update, the coroutines, the agents,
		/// LateUpdate, then the pending destroys.
		/// </summary>
		public static void Step(float a_DeltaTime, params string[] a_Keys)
		{
			m_Frame++;
			Time.m_Time += a_DeltaTime;
			Time.m_DeltaTime = a_DeltaTime;
			Input.m_Keys = new HashSet<string>(a_Keys.Select(key => key.ToLowerInvariant()));

			foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(current => current.m_Started == false))
			{
				script.m_Started = true;
				script.Message("Start", null);
			}

			for (m_FixedTimer += a_DeltaTime; m_FixedTimer >= Time.fixedDeltaTime; m_FixedTimer -= Time.fixedDeltaTime)
			{
				Send("FixedUpdate");
				Physics.Step();
			}

			Send("Update");

			foreach (Routine routine in m_Routines.ToList())
			{
				if (routine.m_Owner == null)
				{
					m_Routines.Remove(routine);
				}
				else if (IsReady(routine) && Advance(routine) == false)
				{
					m_Routines.Remove(routine);
				}
			}

			foreach (NavMeshAgent agent in Live<NavMeshAgent>())
			{
				agent.Walk(a_DeltaTime);
			}

			Send("LateUpdate");

			while (m_PendingDestroy.Count > 0)
			{
				Object target = m_PendingDestroy[0];
				m_PendingDestroy.RemoveAt(0);

				GameObject gameObject = target as GameObject;
				if (gameObject != null)
				{
					gameObject.DestroyNow();
				}
				else if (target is Component component && target.m_IsDestroyed == false)
				{
					component.gameObject.Remove(component);
				}
			}
			Input.m_Keys.Clear();
		}

		/// <summary>
		/// Steps 60 frames a second for a_Seconds, or until the application quits.
		/// </summary>
		public static void Run(float a_Seconds, params string[] a_Keys)
		{
			for (float elapsed = 0.0f; elapsed < a_Seconds - 0.001f && m_QuitRequested == false; elapsed += 1.0f / 60.0f)
			{
				Step(1.0f / 60.0f, elapsed == 0.0f ? a_Keys : new string[0]);
			}
		}

		/// <summary>
		/// Unloads the scene: every object is destroyed at once, so OnDestroy runs, and the clock,
		/// the keys, the opened addresses and the quit request start again.
		/// </summary>
		public static void Unload()
		{
			foreach (GameObject root in m_Objects.Where(current => current.transform.parent == null).ToList())
			{
				root.DestroyNow();
			}
			m_Objects.Clear();
			m_PendingDestroy.Clear();
			m_Routines.Clear();
			Physics.m_Contacts.Clear();
			Application.OpenedURLs.Clear();
			m_QuitRequested = false;
			m_FixedTimer = 0.0f;
			Time.m_Time = 0.0f;
		}

		// -- Engine Functions
		internal static void Register(GameObject a_Object)
		{
			m_Objects.Add(a_Object);
		}

		internal static void Unregister(GameObject a_Object)
		{
			m_Objects.Remove(a_Object);
		}

		internal static void MarkForDestroy(Object a_Object)
		{
			if (a_Object != null)
			{
				m_PendingDestroy.Add(a_Object);
			}
		}

		/// <summary>
		/// The components of type T on active objects, in the order they were made; enabled ones
		/// only unless a_Disabled.
		/// </summary>
		internal static List<T> Live<T>(bool a_Disabled = false) where T : class
		{
			return m_Objects.Where(current => current.activeInHierarchy)
				.SelectMany(current => current.Components.OfType<T>())
				.Where(current => a_Disabled || !(current is Behaviour behaviour) || behaviour.enabled)
				.ToList();
		}

		internal static void StartCoroutine(MonoBehaviour a_Owner, IEnumerator a_Body)
		{
			Routine routine = new Routine { m_Owner = a_Owner, m_Body = a_Body };
			if (Advance(routine))
			{
				m_Routines.Add(routine);
			}
		}

		private static void Send(string a_Message)
		{
			foreach (MonoBehaviour script in Live<MonoBehaviour>())
			{
				if (script.m_Started && script.enabled && script.gameObject.activeInHierarchy)
				{
					script.Message(a_Message, null);
				}
			}
		}

		/// <summary>
		/// A routine resumes in a later frame: after a null at once, after WaitForSeconds once that
		/// much game time has passed, after a WWW once it is done.
		/// </summary>
		private static bool IsReady(Routine a_Routine)
		{
			object wait = a_Routine.m_Body.Current;
			if (a_Routine.m_Frame == m_Frame)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.m_Time >= a_Routine.m_ResumeTime;
			}
			return !(wait is WWW link) || link.isDone;
		}

		private static bool Advance(Routine a_Routine)
		{
			if (a_Routine.m_Body.MoveNext() == false)
			{
				return false;
			}

			a_Routine.m_Frame = m_Frame;
			if (a_Routine.m_Body.Current is WaitForSeconds wait)
			{
				a_Routine.m_ResumeTime = Time.m_Time + wait.m_Seconds;
			}
			return true;
		}
	}

	/// <summary>
	/// Game time, advanced by the loop.
	/// </summary>
	public static class Time
	{
		internal static float m_DeltaTime;
		internal static float m_Time;

		public static float deltaTime { get { return m_DeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	/// <summary>
	/// The keys the host pressed this frame are down and held for this frame.
	/// </summary>
	public static class Input
	{
		internal static HashSet<string> m_Keys = new HashSet<string>();

		public static bool GetKeyDown(string a_Name)
		{
			return m_Keys.Contains(a_Name);
		}

		public static bool GetKeyDown(KeyCode a_Key)
		{
			return GetKeyDown(a_Key.ToString().ToLowerInvariant());
		}

		public static bool GetKey(KeyCode a_Key)
		{
			return GetKeyDown(a_Key);
		}
	}

	public enum KeyCode
	{
		Return,
		Escape,
		A,
		D,
		J,
		L,
	}

	/// <summary>
	/// Opened addresses are kept for the host to show; Quit asks the loop to end.
	/// </summary>
	public static class Application
	{
		private static readonly List<string> m_OpenedURLs = new List<string>();

		public static List<string> OpenedURLs { get { return m_OpenedURLs; } }

		public static void OpenURL(string a_URL)
		{
			m_OpenedURLs.Add(a_URL);
		}

		public static void Quit()
		{
			EngineLoop.m_QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object a_Message)
		{
			Console.WriteLine(a_Message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float a_Seconds)
		{
			m_Seconds = a_Seconds;
		}
	}

	public enum Space
	{
		Self,
	}

	public enum PrimitiveType
	{
		Cube,
	}
}
