/*
 * Builds the duel controller and the plain named objects it reads. These are a camera with a
 * linear transition curve, camera stops and character marks at fixed points, labels under the
 * in-game interface, effects and characters under an inactive holder, and one menu button per name
 * linked back to the controller. Mark creates and places every object, and Label adds a Text to
 * one. Build returns the controller for the caller to drive frame by frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the duel scene in code, as the scene file would hold it, with every field that
/// MiniGame_Duel reads assigned. The characters and effects are blank placeholders, kept as
/// prefabs under an inactive object so that only their copies take part.
/// </summary>
public static class DuelScene
{
	// -- Members
	/// <summary>
	/// In the order in which UploadNewGame counts them.
	/// </summary>
	public static readonly string[] m_CharacterNames = { "NedKelly", "Doog", "Sheriff", "Lady", "Man", "Dropbear", "Kangaroo", "SpaceBear" };
	/// <summary>
	/// Each name becomes the button's m_ButtonName, and with " button" added it becomes the
	/// object's name; the tests click buttons by these exact names.
	/// </summary>
	public static readonly string[] m_ButtonNames = { "SinglePlayer", "MultiPlayer", "Credits", "Controls", "Exit", "SteamGreenLight", "Website" };

	// -- Main Functions
	public static MiniGame_Duel Build()
	{
		// Objects under this inactive holder never run themselves, so only the copies the
		// controller makes take part; the tests see these as names ending in (Clone).
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		MiniGame_Duel duel = new GameObject("Duel").AddComponent<MiniGame_Duel>();
		duel.m_Camera = new GameObject("Camera").AddComponent<Camera>();
		duel.m_TransitionCurve = AnimationCurve.Linear(0, 0, 1, 1);

		// Camera targets
		duel.m_MenuCameraTarget = Mark("Menu", 0, 2, -10, null);
		duel.m_SelectionCameraTarget = Mark("Selection", 20, 2, -10, null);
		duel.m_GameCameraTarget = Mark("Game", 40, 2, -10, null);
		duel.m_CreditsCameraTarget = Mark("Credits", 60, 2, -10, null);
		duel.m_ControlsTarget = Mark("Controls", 80, 2, -10, null);

		// Characters' marks
		duel.m_SelectionSinglePlayer = Mark("SinglePlayer mark", 20, 0, 0, null);
		// Player one stands 2 left and player two 2 right of the single-player mark at x 20; the
		// off marks lie farther out or 10 behind.
		duel.m_SelectionPlayerOne = Mark("PlayerOne mark", 18, 0, 0, null);
		duel.m_SelectionPlayerTwo = Mark("PlayerTwo mark", 22, 0, 0, null);
		duel.m_SelectionSinglePlayerOff = Mark("SinglePlayer off mark", 20, 0, 10, null);
		duel.m_SelectionPlayerOneOff = Mark("PlayerOne off mark", 10, 0, 0, null);
		duel.m_SelectionPlayerTwoOff = Mark("PlayerTwo off mark", 30, 0, 0, null);
		duel.m_GamePlayerOne = Mark("PlayerOne game mark", 35, 0, 0, null);
		duel.m_GamePlayerTwo = Mark("PlayerTwo game mark", 45, 0, 0, null);
		// Turned 180 degrees so the duelists at x 35 and x 45 face each other along X.
		duel.m_GamePlayerTwo.transform.rotation = Quaternion.Euler(0, 180, 0);

		// Interface
		duel.m_InGameUI = new GameObject("InGameUI");
		duel.m_Credits = new GameObject("CreditsText");
		duel.m_PlayerOneKeyUI = new GameObject("PlayerOneKeyUI");
		duel.m_PlayerTwoKeyUI = new GameObject("PlayerTwoKeyUI");
		duel.m_SinglePlayerKeyUI = new GameObject("SinglePlayerKeyUI");
		duel.m_PlayerOneKey = Label("PlayerOneKey", duel.m_InGameUI);
		duel.m_PlayerOneScore = Label("PlayerOneScore", duel.m_InGameUI);
		duel.m_PlayerOneReaction = Label("PlayerOneReaction", duel.m_InGameUI);
		duel.m_PlayerTwoKey = Label("PlayerTwoKey", duel.m_InGameUI);
		duel.m_PlayerTwoScore = Label("PlayerTwoScore", duel.m_InGameUI);
		duel.m_PlayerTwoReaction = Label("PlayerTwoReaction", duel.m_InGameUI);

		// Effects
		duel.m_GunParticle = Mark("GunParticle", 0, 0, 0, prefabs);
		duel.m_BulletShell = Mark("BulletShell", 0, 0, 0, prefabs);
		duel.m_BulletShell.AddComponent<Rigidbody>();
		duel.m_BulletCollide = Mark("BulletCollide", 0, 0, 0, prefabs);
		duel.m_BulletCollide.AddComponent<Rigidbody>();
		duel.m_BulletCollidePosition = Mark("BulletCollidePosition", 40, 1, 0, null);

		// The list keeps m_CharacterNames order, which selection steps through with wrapping:
		// NedKelly comes first, and one step back from it reaches SpaceBear.
		duel.m_Characters = new List<GameObject>();
		foreach (string characterName in m_CharacterNames)
		{
			GameObject character = Mark(characterName, 0, 0, 0, prefabs);
			character.AddComponent<Animator>();
			character.AddComponent<NavMeshAgent>();
			// Each character is made at the origin, so these world positions are also the gun and
			// casing offsets from the character.
			Mark("Gun", 0.5f, 1, 0.5f, character).AddComponent<MinigGame_Duel_ParticleLocation>();
			Mark("Casing", 0.5f, 1, 0, character).AddComponent<MiniGame_Duel_CasingLoctation>();
			duel.m_Characters.Add(character);
		}

		foreach (string buttonName in m_ButtonNames)
		{
			MiniGame_Duel_Button button = Mark(buttonName + " button", 0, 0, 0, null).AddComponent<MiniGame_Duel_Button>();
			button.m_MiniGameController = duel;
			button.m_ButtonName = buttonName;
			button.m_Lights = new List<Light> { button.gameObject.AddComponent<Light>() };
		}
		return duel;
	}

	// -- Helpers
	private static GameObject Mark(string a_Name, float a_X, float a_Y, float a_Z, GameObject a_Parent)
	{
		GameObject mark = new GameObject(a_Name);
		mark.transform.position = new Vector3(a_X, a_Y, a_Z);
		if (a_Parent != null)
		{
			mark.transform.parent = a_Parent.transform;
		}
		return mark;
	}

	private static Text Label(string a_Name, GameObject a_Parent)
	{
		return Mark(a_Name, 0, 0, 0, a_Parent).AddComponent<Text>();
	}
}
