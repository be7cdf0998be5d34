using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the host for the duel: builds the scene, runs the engine stand-in's loop in real time and
/// reads standard input, one line a frame. A button's name hovers over it, clicks it and leaves it;
/// any other line is the keys pressed in that frame ("a", "escape", "return"), separated by spaces.
/// Prints what the screen would show each time it changes.
/// </summary>
public static class Program
{
	// -- Members
	private static readonly ConcurrentQueue<string> m_Lines = new ConcurrentQueue<string>();
	private static volatile bool m_InputEnded;
	private static string m_ShownCamera;
	private static string m_ShownMarks;
	private static string m_ShownTexts;
	private static Vector3 m_LastCameraPosition;
	private static int m_ShownURLs;

	// -- Main Functions
	public static void Main()
	{
		MiniGame_Duel duel = DuelScene.Build();
		new Thread(ReadInput) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double lastFrame = 0.0;
		while (EngineLoop.QuitRequested == false)
		{
			string[] keys = new string[0];
			if (m_Lines.TryDequeue(out string line))
			{
				MiniGame_Duel_Button button = Object.FindObjectsOfType<MiniGame_Duel_Button>().FirstOrDefault(current => current.m_ButtonName == line);
				if (button != null)
				{
					button.gameObject.SendMessage("OnMouseEnter");
					button.gameObject.SendMessage("OnMouseDown");
					button.gameObject.SendMessage("OnMouseExit");
				}
				else
				{
					keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				}
			}
			else if (m_InputEnded)
			{
				Application.Quit();
			}

			double now = clock.Elapsed.TotalSeconds;
			EngineLoop.Step((float)(now - lastFrame), keys);
			lastFrame = now;
			Show(duel);
			Thread.Sleep(16);
		}

		Console.WriteLine("Quit");
		EngineLoop.Unload();
	}

	private static void ReadInput()
	{
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			m_Lines.Enqueue(line.Trim());
		}
		m_InputEnded = true;
	}

	/// <summary>
	/// The camera's target once it has come to rest, the characters at the selection marks, the
	/// key texts with the scores and reaction times while the game's interface is on, and the
	/// addresses opened.
	/// </summary>
	private static void Show(MiniGame_Duel a_Duel)
	{
		Vector3 cameraPosition = a_Duel.m_Camera.transform.position;
		GameObject target = new[] { a_Duel.m_MenuCameraTarget, a_Duel.m_SelectionCameraTarget, a_Duel.m_GameCameraTarget, a_Duel.m_CreditsCameraTarget, a_Duel.m_ControlsTarget }
			.FirstOrDefault(current => Vector3.Distance(current.transform.position, cameraPosition) < 0.01f);
		if (target != null && Vector3.Distance(cameraPosition, m_LastCameraPosition) < 0.0001f)
		{
			Report(ref m_ShownCamera, "Camera at " + target.name, null);
		}
		m_LastCameraPosition = cameraPosition;

		Animator[] characters = Object.FindObjectsOfType<Animator>();
		string marks = string.Join(", ", new[] { a_Duel.m_SelectionSinglePlayer, a_Duel.m_SelectionPlayerOne, a_Duel.m_SelectionPlayerTwo }
			.SelectMany(mark => characters
				.Where(character => Vector3.Distance(character.transform.position, mark.transform.position) < 0.05f)
				.Select(character => mark.name + ": " + character.name.Replace("(Clone)", string.Empty))));
		Report(ref m_ShownMarks, "At the marks: " + (marks.Length > 0 ? marks : "no one"), null);

		if (a_Duel.m_InGameUI.activeSelf)
		{
			string texts = "Keys: " + a_Duel.m_PlayerOneKey.text + " | " + a_Duel.m_PlayerTwoKey.text
				+ "   Scores: " + a_Duel.m_PlayerOneScore.text + " - " + a_Duel.m_PlayerTwoScore.text;
			Report(ref m_ShownTexts, texts, "   Reactions: " + a_Duel.m_PlayerOneReaction.text + " | " + a_Duel.m_PlayerTwoReaction.text);
		}

		for (; m_ShownURLs < Application.OpenedURLs.Count; ++m_ShownURLs)
		{
			Console.WriteLine("Opened " + Application.OpenedURLs[m_ShownURLs]);
		}
	}

	/// <summary>
	/// Prints a_Line, followed by a_Detail, when a_Line differs from what was shown last.
	/// </summary>
	private static void Report(ref string a_Shown, string a_Line, string a_Detail)
	{
		if (a_Line != a_Shown)
		{
			a_Shown = a_Line;
			Console.WriteLine(a_Line + a_Detail);
		}
	}
}
