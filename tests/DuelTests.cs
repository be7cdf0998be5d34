/*
 * Plays whole duels on the scene DuelScene.Build makes, clicking menu buttons and pressing keys.
 * It reads back the camera stop, the characters on each mark, the score labels and the uploads the
 * local tracker server received. The server starts once for the class on a free loopback port and
 * writes every upload into one shared buffer; each test builds a fresh scene that reaches it
 * through http_proxy. Since the buffer keeps earlier tests' uploads, checks search for a piece of
 * text, optionally past an offset, and poll because uploads arrive on other threads.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The duel on the scene that the example builds, with its uploads sent through the proxy setting
/// to the tracker stand-in on loopback.
/// </summary>
public class DuelTests : SceneTest
{
	/// <summary>
	/// Declared before m_Tracker so both writers exist when its initialiser starts the server.
	/// </summary>
	private static readonly StringWriter m_Buffer = new StringWriter();
	private static readonly TextWriter m_Received = TextWriter.Synchronized(m_Buffer);
	/// <summary>
	/// Port 0 lets the system pick a free port, and the bound address is read back after start.
	/// </summary>
	private static readonly string m_Tracker = StartTracker();
	private MiniGame_Duel m_Duel;

	public DuelTests()
	{
		Open(m_Tracker);
	}

	private static string StartTracker()
	{
		WebApplication tracker = TrackerServer.Build(new[] { "--urls", "http://127.0.0.1:0" }, m_Received);
		tracker.StartAsync().Wait();
		return tracker.Urls.First();
	}

	/// <summary>
	/// Builds the scene with uploads sent through a_Proxy, a one second wait before each prompt,
	/// and plays its first frame.
	/// </summary>
	private void Open(string a_Proxy)
	{
		Environment.SetEnvironmentVariable("http_proxy", a_Proxy);
		m_Duel = DuelScene.Build();
		// Equal bounds make the wait before each prompt exactly 1 second, which the timings below
		// rely on.
		m_Duel.m_MinimumWaitTime = m_Duel.m_MaximumWaitTime = 1;
		EngineLoop.Step(0.02f);
	}

	private static void Click(string a_Button)
	{
		// Single throws unless exactly one button has the name; the three messages act out one
		// mouse pass over it.
		GameObject button = Object.FindObjectsOfType<MiniGame_Duel_Button>().Single(current => current.m_ButtonName == a_Button).gameObject;
		button.SendMessage("OnMouseEnter");
		button.SendMessage("OnMouseDown");
		button.SendMessage("OnMouseExit");
	}

	/// <summary>
	/// Starts a match from the menu and waits until the prompt keys show.
	/// </summary>
	private void StartRound(string a_Mode)
	{
		Click(a_Mode);
		EngineLoop.Run(0.1f, "return");
		EngineLoop.Run(1);
	}

	private static string Key(Text a_Text)
	{
		// Labels show keys in upper case, while key input uses lower case names.
		return a_Text.text.ToLowerInvariant();
	}

	private string CameraAt()
	{
		return new[] { m_Duel.m_MenuCameraTarget, m_Duel.m_SelectionCameraTarget, m_Duel.m_GameCameraTarget, m_Duel.m_CreditsCameraTarget, m_Duel.m_ControlsTarget }
			.Single(target => Vector3.Distance(target.transform.position, m_Duel.m_Camera.transform.position) < 0.01f).name;
	}

	private static Animator[] At(GameObject a_Mark)
	{
		// Characters are found by their Animator within 0.05 of the mark; an empty mark gives
		// StandingAt an empty string.
		return Object.FindObjectsOfType<Animator>().Where(character => Vector3.Distance(character.transform.position, a_Mark.transform.position) < 0.05f).ToArray();
	}

	private static string StandingAt(GameObject a_Mark)
	{
		return string.Join(",", At(a_Mark).Select(character => character.name));
	}

	private string Scores()
	{
		return m_Duel.m_PlayerOneKey.text + " " + m_Duel.m_PlayerOneScore.text + " - " + m_Duel.m_PlayerTwoScore.text + " " + m_Duel.m_PlayerTwoKey.text;
	}

	private static string Received()
	{
		// The server appends from its own threads, so reads take the lock on the shared writer.
		lock (m_Received)
		{
			return m_Buffer.ToString();
		}
	}

	private static bool Received(string a_Part, int a_From = 0)
	{
		// Polls for up to 5 seconds and looks only past a_From, skipping text left earlier.
		return SpinWait.SpinUntil(() => Received().Substring(a_From).Contains(a_Part), 5000);
	}

	[Fact]
	public void MenuButtonsMoveTheCameraOpenAddressesAndQuit()
	{
		foreach (string screen in new[] { "Credits", "Controls" })
		{
			Click(screen);
			EngineLoop.Run(1.1f);
			Assert.Equal(screen, CameraAt());
			EngineLoop.Run(1.1f, "escape");
			Assert.Equal("Menu", CameraAt());
		}

		m_Duel.ButtonInput("Unknown");
		EngineLoop.Run(1.1f);
		Assert.Equal("Menu", CameraAt());
		Click("Website");
		Click("SteamGreenLight");
		Assert.Equal(new[] { "request=website", "request=greenlight" }, Application.OpenedURLs.Select(url => url.Substring(url.LastIndexOf('&') + 1)));
		Assert.False(EngineLoop.QuitRequested);
		Click("Exit");
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void ButtonLightsFadeUpWhileHoveredAndDownWhenLeft()
	{
		MiniGame_Duel_Button button = Object.FindObjectsOfType<MiniGame_Duel_Button>()[0];
		Light light = button.m_Lights[0];
		Assert.Equal(0, light.intensity);

		button.gameObject.SendMessage("OnMouseEnter");
		// The light changes by about 4 per second within 0 to 1. 0.125 seconds gives 0.5; a
		// further 0.2 would give 1.3 but stops at 1; 0.3 seconds after leaving falls to 0.
		EngineLoop.Run(0.125f);
		Assert.Equal(0.5f, light.intensity, 1);
		EngineLoop.Run(0.2f);
		Assert.Equal(1, light.intensity);
		button.gameObject.SendMessage("OnMouseExit");
		EngineLoop.Run(0.3f);
		Assert.Equal(0, light.intensity);
	}

	[Fact]
	public void SelectionShowsTheModesCharactersAndCyclesThemBothWays()
	{
		Click("SinglePlayer");
		EngineLoop.Run(1.1f);
		Assert.Equal("Selection", CameraAt());
		Assert.Equal("NedKelly(Clone)", StandingAt(m_Duel.m_SelectionSinglePlayer));
		Assert.True(m_Duel.m_SinglePlayerKeyUI.activeSelf);
		Assert.False(m_Duel.m_PlayerOneKeyUI.activeSelf || m_Duel.m_PlayerTwoKeyUI.activeSelf);
		// a steps player one back from NedKelly, index 0, wrapping to SpaceBear, index 7. l,
		// player two's forward key, does nothing without a player two.
		EngineLoop.Run(0.1f, "a", "l");
		Assert.Equal("SpaceBear(Clone)", StandingAt(m_Duel.m_SelectionSinglePlayer));
		Assert.Equal(string.Empty, StandingAt(m_Duel.m_SelectionPlayerTwo));

		EngineLoop.Run(1.1f, "escape");
		Assert.Equal("Menu", CameraAt());
		Click("MultiPlayer");
		EngineLoop.Run(0.1f);
		Assert.True(m_Duel.m_PlayerOneKeyUI.activeSelf && m_Duel.m_PlayerTwoKeyUI.activeSelf);
		Assert.False(m_Duel.m_SinglePlayerKeyUI.activeSelf);
		Assert.Equal("SpaceBear(Clone)", StandingAt(m_Duel.m_SelectionPlayerOne));
		// Player one keeps SpaceBear from single player, and two d presses step 7, 0, 1 to reach
		// Doog.
		EngineLoop.Run(0.1f, "d");
		EngineLoop.Run(0.1f, "d");
		EngineLoop.Run(0.1f, "j");
		Assert.Equal("Doog(Clone)", StandingAt(m_Duel.m_SelectionPlayerOne));
		Assert.Equal("SpaceBear(Clone)", StandingAt(m_Duel.m_SelectionPlayerTwo));
		// l moves player two forward from SpaceBear, wrapping to NedKelly; replaced copies are
		// removed, leaving two.
		EngineLoop.Run(0.1f, "l");
		Assert.Equal("NedKelly(Clone)", StandingAt(m_Duel.m_SelectionPlayerTwo));
		Assert.Equal(2, Object.FindObjectsOfType<Animator>().Length);
	}

	[Fact]
	public void FirstCorrectKeyWinsAndPressesWithinTheDrawDelayDraw()
	{
		StartRound("MultiPlayer");
		Assert.Equal("Game", CameraAt());
		Assert.Equal(1, Key(m_Duel.m_PlayerOneKey).Length);
		// Player one's key ends the round at once, with the win, the score, a reaction time other
		// than 0.000, and the shooting and dead flags set.
		EngineLoop.Run(0.2f, Key(m_Duel.m_PlayerOneKey));
		Assert.Equal("Win 1 - 0 Lose", Scores());
		Assert.NotEqual("0.000", m_Duel.m_PlayerOneReaction.text);
		Assert.True(At(m_Duel.m_GamePlayerOne).Single().GetBool("IsShooting") && At(m_Duel.m_GamePlayerTwo).Single().GetBool("IsDead"));
		Assert.False(At(m_Duel.m_GamePlayerOne).Single().GetBool("IsDead"));

		EngineLoop.Run(3.5f);
		EngineLoop.Step(0.02f, Key(m_Duel.m_PlayerTwoKey));
		EngineLoop.Run(0.2f);
		Assert.Equal("Lose 1 - 1 Win", Scores());

		EngineLoop.Run(3.5f);
		// Player two's key comes two 0.02 second frames after player one's, inside the draw delay,
		// so both gain a point.
		EngineLoop.Step(0.02f, Key(m_Duel.m_PlayerOneKey));
		EngineLoop.Step(0.02f);
		EngineLoop.Run(0.2f, Key(m_Duel.m_PlayerTwoKey));
		Assert.Equal("Draw 2 - 2 Draw", Scores());
	}

	[Fact]
	public void FourMisfiresEachEndTheRoundWithNoWinner()
	{
		StartRound("MultiPlayer");
		string playerOne = Key(m_Duel.m_PlayerOneKey), playerTwo = Key(m_Duel.m_PlayerTwoKey);
		string[] wrongOne = "qwertasdfzxcv".Select(key => key.ToString()).Where(key => key != playerOne).ToArray();
		string[] wrongTwo = "yuiopghjklbnm".Select(key => key.ToString()).Where(key => key != playerTwo).ToArray();

		// Player one misfires 3 times and player two 4 times; after that, player two's correct key
		// no longer scores.
		EngineLoop.Run(0.2f, wrongOne.Take(3).Concat(wrongTwo.Take(4)).ToArray());
		EngineLoop.Run(0.2f, playerTwo);
		Assert.Equal(playerOne.ToUpper() + " 0 - 0 " + playerTwo.ToUpper(), Scores());
		// Player one's fourth misfire ends the round, so neither correct key scores afterwards.
		EngineLoop.Run(0.2f, wrongOne[3]);
		EngineLoop.Run(0.2f, playerOne, playerTwo);
		Assert.Equal(playerOne.ToUpper() + " 0 - 0 " + playerTwo.ToUpper(), Scores());
		EngineLoop.Run(2);
		Assert.True(Received("\"" + playerOne.ToUpper() + "Miss\":4"));
	}

	[Fact]
	public void ComputerPressesAfterItsClickTimeInSinglePlayer()
	{
		StartRound("SinglePlayer");
		// The computer's key shows within 0.8 seconds, and 1.3 seconds later the computer has won.
		EngineLoop.Run(0.8f);
		Assert.Equal(1, m_Duel.m_PlayerTwoKey.text.Length);
		EngineLoop.Run(1.3f);
		Assert.Equal("Lose 0 - 1 Win", Scores());
	}

	[Fact]
	public void NewRoundStartsAfterTheAutoRestartTime()
	{
		StartRound("MultiPlayer");
		EngineLoop.Run(0.1f, Key(m_Duel.m_PlayerOneKey));
		// The result still shows 1.8 seconds after the hit; by 2.2 seconds a new round shows ...,
		// and 1 second later its key.
		EngineLoop.Run(1.7f);
		Assert.Equal("Win 1 - 0 Lose", Scores());
		EngineLoop.Run(0.4f);
		Assert.Equal("... 1 - 0 ...", Scores());
		EngineLoop.Run(1);
		Assert.Equal(1, Key(m_Duel.m_PlayerTwoKey).Length);
	}

	[Fact]
	public void EscapeTakesTheGameBackToSelection()
	{
		StartRound("SinglePlayer");
		Assert.True(m_Duel.m_InGameUI.activeSelf);
		// Escape during a round returns to selection, hides the in-game labels and shows NedKelly
		// on the single-player mark again.
		EngineLoop.Run(3, "escape");
		Assert.Equal("Selection", CameraAt());
		Assert.False(m_Duel.m_InGameUI.activeSelf);
		Assert.Equal("NedKelly(Clone)", StandingAt(m_Duel.m_SelectionSinglePlayer));
	}

	[Fact]
	public void TrackerReceivesTheNewGameTheFinishedRoundAndTheTimes()
	{
		StartRound("MultiPlayer");
		// Both players start on NedKelly, so it is counted twice.
		Assert.True(Received("{\"MPGame\":1,\"NedKellyChosen\":2,\"Empty\":0}"));
		string playerOne = m_Duel.m_PlayerOneKey.text, playerTwo = m_Duel.m_PlayerTwoKey.text;
		EngineLoop.Run(2.2f, playerOne.ToLowerInvariant());
		Assert.True(Received("{\"" + playerOne + "Count\":1,\"" + playerTwo + "Count\":1,\"" + playerOne + "Hit\":1,\"Empty\":0}"));

		EngineLoop.Unload();
		// Times are sent in whole seconds: frames of 0.02 + 0.1 + 1 + 2.2 seconds give 3.
		Assert.True(Received("{\"TimeOpen\":3,\"TimePlayed\":3,\"GameLaunched\":true}"));
	}

	[Fact]
	public void SinglePlayerNewGameCountsTheComputersCharacter()
	{
		int received = Received().Length;
		StartRound("SinglePlayer");
		string opponent = StandingAt(m_Duel.m_GamePlayerTwo).Replace("(Clone)", string.Empty);
		Assert.True(Received("\"SPGame\":1", received));
		Assert.True(Received("\"" + opponent + "Chosen\"", received));
	}

	[Fact]
	public void NothingIsSentAtUnloadAfterTheConnectionCheckFailed()
	{
		EngineLoop.Unload();
		// After the constructor's scene is ended, a port bound and released at once gives an
		// address that refuses connections.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		closed.Stop();
		Open("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		// About a second of real time and frames lets the connection check fail.
		for (int frame = 0; frame < 50; ++frame)
		{
			Thread.Sleep(20);
			EngineLoop.Step(0.02f);
		}

		// The proxy points back at the server before unloading, so finding no TimeOpen shows that
		// the failed check, not the address, held back the upload.
		Environment.SetEnvironmentVariable("http_proxy", m_Tracker);
		int received = Received().Length;
		EngineLoop.Unload();
		Assert.DoesNotContain("TimeOpen", Received().Substring(received));
	}
}
