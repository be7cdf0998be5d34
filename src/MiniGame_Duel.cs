using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the whole duel: the menu, credits and controls camera moves, character selection, the
/// round loop, scoring and the uploads to the tracking server. Update chooses the per-frame handler
/// from m_CurrentState.
/// </summary>
public class MiniGame_Duel : MonoBehaviour
{
	#region Enumerations
	/// <summary>
	/// Menu has no per-frame handler in Update. It only reacts to the UI buttons routed through
	/// ButtonInput.
	/// </summary>
	public enum eGameState
	{
		Menu,		// The main menu
		Selection,	// The character selection menu
		Game,		// The main game loop
		Credits,	// The game credits
		Controls,	// The game controls
	}
	#endregion

	#region User Variables
	public GameObject m_InGameUI;
	public GameObject m_Credits;
	
	[Header("Camera")]
	public Camera m_Camera;
	public AnimationCurve m_TransitionCurve;
	
	[Header("Targets")]
	public GameObject m_MenuCameraTarget;
	public GameObject m_SelectionCameraTarget;
	public GameObject m_GameCameraTarget;
	public GameObject m_CreditsCameraTarget;
	
	public GameObject m_SelectionSinglePlayer;
	public GameObject m_SelectionPlayerOne;
	public GameObject m_SelectionPlayerTwo;
	
	public GameObject m_SelectionSinglePlayerOff;
	public GameObject m_SelectionPlayerOneOff;
	public GameObject m_SelectionPlayerTwoOff;
	
	public GameObject m_GamePlayerOne;
	public GameObject m_GamePlayerTwo;
	
	public GameObject m_ControlsTarget;
	
	[Header("Characters")]
	public List<GameObject> m_Characters;
	
	// Bullet Particles and Casings
	[Header("Effects")]
	public GameObject m_GunParticle;
	public GameObject m_BulletShell;		// Bullet casing that spawns from the guns
	public GameObject m_BulletCollide;		// Bullet that knocks against each other from the draw
	public GameObject m_BulletCollidePosition;
	
	[Header("Game Settings")]
	public float m_MinimumWaitTime = 2;
	public float m_MaximumWaitTime = 10;
	/// <summary>
	/// Once one player has pressed, the other has this many seconds to press as well and force a
	/// draw. With 0.05, a second press 0.04 seconds after the first is a draw, and one 0.06 seconds
	/// after loses.
	/// </summary>
	public float m_DrawDelay = 0.05f;
	/// <summary>
	/// Seconds the result stays on screen before ResetGame starts the next round.
	/// </summary>
	public float m_AutoRestart = 2;
	public float m_TransitionTime = 1;
	
	// Player One Stats
	[Header("Player One")]
	public Text m_PlayerOneKey;
	public Text m_PlayerOneScore;
	public Text m_PlayerOneReaction;
	public GameObject m_PlayerOneKeyUI;
	
	public GameObject m_SinglePlayerKeyUI;
	
	// Player One Variables
	private Animator m_PlayerOne;
	private GameObject m_PlayerOneShellLocation;
	private GameObject m_PlayerOneParticleLocation;
	private int m_PlayerOneMisses = 0;
	private int m_PlayerOneScoreVar;
	private float m_PlayerOneReactionTime = 0;
	/// <summary>
	/// Player one's valid prompt keys in multiplayer. The misfire checks in UpdateGame list these
	/// same letters, so a change here must be made there too.
	/// </summary>
	private string m_PlayerOneKeys = "qwertasdfzxcv"; // For quick lookup
	private string m_PlayerOneInput = string.Empty;
	/// <summary>
	/// Starts true, so no reaction time is counted before the first ResetGame sets it false.
	/// </summary>
	private bool m_PlayerOnePressed = true;
	
	// Player Two Stats
	[Header("Player Two")]
	public Text m_PlayerTwoKey;
	public Text m_PlayerTwoScore;
	public Text m_PlayerTwoReaction;
	public GameObject m_PlayerTwoKeyUI;
	
	// Player Two Variables
	private Animator m_PlayerTwo;
	private GameObject m_PlayerTwoShellLocation;
	private GameObject m_PlayerTwoParticleLocation;
	private int m_PlayerTwoMisses = 0;
	private int m_PlayerTwoScoreVar;
	private float m_PlayerTwoReactionTime = 0;
	/// <summary>
	/// Player two's valid prompt keys in multiplayer. The misfire checks in UpdateGame list these
	/// same letters, so a change here must be made there too.
	/// </summary>
	private string m_PlayerTwoKeys = "yuiopghjklbnm"; // For quick lookup
	private string m_PlayerTwoInput = string.Empty;
	private bool m_PlayerTwoPressed = true;
	#endregion
	
	#region Private Members
	/// <summary>
	/// Shared by three phases of a round. It counts toward m_Time before the prompt, counts the
	/// draw window after the first press, and counts toward m_AutoRestart after the result. Each
	/// phase resets it to 0 when it ends.
	/// </summary>
	private float m_Timer;
	/// <summary>
	/// The randomly drawn delay before the prompt appears for this round.
	/// </summary>
	private float m_Time;
	
	private bool m_IsSinglePlayer;
	private bool m_Activated = false;
	private bool m_Finished = false;
	private eGameState m_CurrentState = eGameState.Menu;
	
	// Single-Player
	private float m_AITimer = 0;
	private float m_AIClickTime = 0;
	/// <summary>
	/// In single player, player one's key can be any letter, so the prompt can fall on either side
	/// of the keyboard.
	/// </summary>
	private string m_SinglePlayerKeys = "abcdefghijklmnopqrstuvwxyz"; // For quick lookup
	
	// Selection Data
	private GameObject m_PlayerOneSelectionObject;
	private int m_PlayerOneSelectionID;
	
	private GameObject m_PlayerTwoSelectionObject;
	private int m_PlayerTwoSelectionID;
	
	// Game
	private GameObject m_PlayerOneGameObject;
	private GameObject m_PlayerTwoGameObject;
	#endregion
	
	#region Tracking Variables
	private bool m_FirstRun = true;
	
	private string m_URLTracking = "http://www.games.example/tracker.php";
	private string m_URLCheckConnection = "http://www.games.example/checkconnection.php";
	
	/// <summary>
	/// Starts true, so OnDestroy still tries the upload if the object is destroyed before
	/// CheckWebConnection finishes.
	/// </summary>
	private bool m_HasInternetConnection = true;
	
	private float m_TotalGameTime;
	private float m_TotalPlayTime;
	
	// This will be used when activated at the end of the game run to ensure the data has been fully
	// collected before pushing to the server.
	private bool m_CollectingData = true;
	#endregion

	#region Start and OnDestroy
	private void Start()
	{
		// Setup the default view.
		m_Camera.transform.position = m_MenuCameraTarget.transform.position;
		m_Camera.transform.rotation = m_MenuCameraTarget.transform.rotation;
		
		m_InGameUI.SetActive(false);
		
		// Check the connection to the web server.
		StartCoroutine(CheckWebConnection());
	}
	
	private void OnDestroy()
	{
		// Skipped only when the startup connection check returned an error.
		if(m_HasInternetConnection)
		{
			// Upload to the web server with updated information 
			UploadGameStats();
		}
	}
	#endregion
	
	#region Update
	/// <summary>
	/// m_TotalGameTime counts every state. m_TotalPlayTime counts only the Game state. Both are
	/// floored to whole seconds when uploaded.
	/// </summary>
	private void Update()
	{
		// Count the game time.
		m_TotalGameTime += Time.deltaTime;
		
		// Check the current state, as we need to track important information
		switch(m_CurrentState)
		{
			case eGameState.Controls:
				// The controls screen reuses the credits handler because Escape back to the menu
				// is its only input.
				UpdateCredits();
				break;
				
			case eGameState.Credits:
				UpdateCredits();
				break;
				
			case eGameState.Selection:
				UpdateSelection();
				break;
				
			case eGameState.Game:
				m_TotalPlayTime += Time.deltaTime;
				
				// Update the game state
				UpdateGame();
				break;
		}
	}
	#endregion
	
	#region Update Methods
	private void UpdateCredits()
	{
		// Check for escape, as this will kick the player back to the menu
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SwitchToMenu();
		}
	}
	
	private void UpdateSelection()
	{
		// Check for escape, as this will kick the player back to the menu
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SwitchToMenu();
		}
		
		// Return starts the match straight from selection. SwitchToGame reads m_CurrentState,
		// which is still Selection here, so it sends the selection characters off and uploads the
		// new game.
		if(Input.GetKeyDown(KeyCode.Return))
		{
			SwitchToGame();
		}
			
		// Check single or multiplayer, as player two only does something in multiplayer mode
		if(m_IsSinglePlayer == false)
		{
			// Player One Controls
			if(Input.GetKeyDown(KeyCode.A))
			{
				// Destroy the current character.
				Object.Destroy(m_PlayerOneSelectionObject);
				
				// Wraps below zero to the last character. The index must stay valid for
				// m_Characters, because SetupCharacters and the tracking upload both read it.
				m_PlayerOneSelectionID--;
				
				if(m_PlayerOneSelectionID < 0)
				{
					m_PlayerOneSelectionID = m_Characters.Count - 1;
				}
				
				// Create the new character.
				m_PlayerOneSelectionObject = Object.Instantiate(m_Characters[m_PlayerOneSelectionID]) as GameObject;
				m_PlayerOneSelectionObject.SetActive(false); // Disables the nav mesh.
				m_PlayerOneSelectionObject.transform.position = m_SelectionPlayerOne.transform.position;
				m_PlayerOneSelectionObject.transform.rotation = m_SelectionPlayerOne.transform.rotation;
				m_PlayerOneSelectionObject.SetActive(true); // Re-enables the nav mesh.
			}
			if(Input.GetKeyDown(KeyCode.D))
			{
				// Destroy the current character.
				Object.Destroy(m_PlayerOneSelectionObject);
				
				// Wraps past the last character back to 0.
				m_PlayerOneSelectionID++;
				
				if(m_PlayerOneSelectionID >= m_Characters.Count)
				{
					m_PlayerOneSelectionID = 0;
				}
				
				// Create the new character.
				m_PlayerOneSelectionObject = Object.Instantiate(m_Characters[m_PlayerOneSelectionID]) as GameObject;
				m_PlayerOneSelectionObject.SetActive(false); // Disables the nav mesh.
				m_PlayerOneSelectionObject.transform.position = m_SelectionPlayerOne.transform.position;
				m_PlayerOneSelectionObject.transform.rotation = m_SelectionPlayerOne.transform.rotation;
				m_PlayerOneSelectionObject.SetActive(true); // Re-enables the nav mesh.
			}
			
			// Player Two Controls
			if(Input.GetKeyDown(KeyCode.J))
			{
				// Destroy the current character.
				Object.Destroy(m_PlayerTwoSelectionObject);
				
				m_PlayerTwoSelectionID--;
				
				if(m_PlayerTwoSelectionID < 0)
				{
					m_PlayerTwoSelectionID = m_Characters.Count - 1;
				}
				
				// Create the new character.
				m_PlayerTwoSelectionObject = Object.Instantiate(m_Characters[m_PlayerTwoSelectionID]) as GameObject;
				m_PlayerTwoSelectionObject.SetActive(false); // Disables the nav mesh.
				m_PlayerTwoSelectionObject.transform.position = m_SelectionPlayerTwo.transform.position;
				m_PlayerTwoSelectionObject.transform.rotation = m_SelectionPlayerTwo.transform.rotation;
				m_PlayerTwoSelectionObject.SetActive(true); // Re-enables the nav mesh.
			}
			if(Input.GetKeyDown(KeyCode.L))
			{
				// Destroy the current character.
				Object.Destroy(m_PlayerTwoSelectionObject);
				
				m_PlayerTwoSelectionID++;
				
				if(m_PlayerTwoSelectionID >= m_Characters.Count)
				{
					m_PlayerTwoSelectionID = 0;
				}
				
				// Create the new character.
				m_PlayerTwoSelectionObject = Object.Instantiate(m_Characters[m_PlayerTwoSelectionID]) as GameObject;
				m_PlayerTwoSelectionObject.SetActive(false); // Disables the nav mesh.
				m_PlayerTwoSelectionObject.transform.position = m_SelectionPlayerTwo.transform.position;
				m_PlayerTwoSelectionObject.transform.rotation = m_SelectionPlayerTwo.transform.rotation;
				m_PlayerTwoSelectionObject.SetActive(true); // Re-enables the nav mesh.
			}
		}
		else
		{
			// Player One Controls
			if(Input.GetKeyDown(KeyCode.A))
			{
				// Destroy the current character.
				Object.Destroy(m_PlayerOneSelectionObject);
				
				m_PlayerOneSelectionID--;
				
				if(m_PlayerOneSelectionID < 0)
				{
					m_PlayerOneSelectionID = m_Characters.Count - 1;
				}
				
				// Create the new character.
				m_PlayerOneSelectionObject = Object.Instantiate(m_Characters[m_PlayerOneSelectionID]) as GameObject;
				m_PlayerOneSelectionObject.SetActive(false); // Disables the nav mesh.
				// In single player the lone selection character stands at the single-player mark
				// instead of player one's mark.
				m_PlayerOneSelectionObject.transform.position = m_SelectionSinglePlayer.transform.position;
				m_PlayerOneSelectionObject.transform.rotation = m_SelectionSinglePlayer.transform.rotation;
				m_PlayerOneSelectionObject.SetActive(true); // Re-enables the nav mesh.
			}
			if(Input.GetKeyDown(KeyCode.D))
			{
				// Destroy the current character.
				Object.Destroy(m_PlayerOneSelectionObject);
				
				m_PlayerOneSelectionID++;
				
				if(m_PlayerOneSelectionID >= m_Characters.Count)
				{
					m_PlayerOneSelectionID = 0;
				}
				
				// Create the new character.
				m_PlayerOneSelectionObject = Object.Instantiate(m_Characters[m_PlayerOneSelectionID]) as GameObject;
				m_PlayerOneSelectionObject.SetActive(false); // Disables the nav mesh.
				m_PlayerOneSelectionObject.transform.position = m_SelectionSinglePlayer.transform.position;
				m_PlayerOneSelectionObject.transform.rotation = m_SelectionSinglePlayer.transform.rotation;
				m_PlayerOneSelectionObject.SetActive(true); // Re-enables the nav mesh.
			}
		}
	}
	
	private void UpdateGame()
	{
		// Check Escape
		if(Input.GetKey(KeyCode.Escape))
		{
			SwitchToSelection();
		}
		
		// Check Finished before running the main game loop
		if(m_Finished == true)
		{
			// Count up to the autorestart time, as this will trigger at a later game point
			m_Timer += Time.deltaTime;
			
			if(m_Timer >= m_AutoRestart)
			{
				// Reset the game and run the main loop again
				ResetGame();
			}
		}
		
		// Check Activated
		if(m_Activated == false)
		{
			m_Timer += Time.deltaTime;
			
			// Reveals each player's key and starts the reaction phase. m_Timer goes back to 0 so
			// it can measure the draw window.
			if(m_Timer >= m_Time)
			{
				m_PlayerOneKey.text = m_PlayerOneInput.ToUpper();
				m_PlayerTwoKey.text = m_PlayerTwoInput.ToUpper();
				m_Activated = true;
				m_Timer = 0;
			}
		}
		else
		{
			// Check Reaction Times
			if(m_PlayerOnePressed == false)
			{
				// Reaction time grows every frame until the player presses the right key.
				m_PlayerOneReactionTime += Time.deltaTime;
			}
			
			if(m_PlayerTwoPressed == false)
			{
				m_PlayerTwoReactionTime += Time.deltaTime;
			}
			
			// Shown to three decimals, so 1.5 seconds reads "1.500".
			m_PlayerOneReaction.text = m_PlayerOneReactionTime.ToString("f3");
			m_PlayerTwoReaction.text = m_PlayerTwoReactionTime.ToString("f3");
			
			// Start the pre-drawing countdown; once finished, the block above counts the restart
			if((m_PlayerOnePressed == true || m_PlayerTwoPressed == true) && m_Finished == false)
			{
				m_Timer += Time.deltaTime;
			}
			
			// Check Player Misses
			if(m_PlayerOneMisses >= 4 && m_PlayerTwoMisses >= 4 && m_Finished == false)
			{
				m_Finished = true;
				
				m_Timer = 0;
				
				m_PlayerOnePressed = true;
				m_PlayerTwoPressed = true;
			}
			
			// Check Player One Input
			if(m_PlayerOneMisses < 4)
			{
				// Check Correct Player Input
				if(Input.GetKeyDown(m_PlayerOneInput))
				{
					m_PlayerOnePressed = true;
				}
				
				// A wrong key counts only before the correct key is pressed. Each wrong key adds
				// one misfire and fires a shot effect.
				if(m_PlayerOnePressed == false)
				{
					if(m_PlayerOneInput != "q"
					   && Input.GetKeyDown("q"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "w"
					   && Input.GetKeyDown("w"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "e"
					   && Input.GetKeyDown("e"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "r"
					   && Input.GetKeyDown("r"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "t"
					   && Input.GetKeyDown("t"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "a"
					   && Input.GetKeyDown("a"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "s"
					   && Input.GetKeyDown("s"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "d"
					   && Input.GetKeyDown("d"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "f"
					   && Input.GetKeyDown("f"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "z"
					   && Input.GetKeyDown("z"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "x"
					   && Input.GetKeyDown("x"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "c"
					   && Input.GetKeyDown("c"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "v"
					   && Input.GetKeyDown("v"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
				}
			}
			
			// Check Single-Player
			if(m_IsSinglePlayer == false)
			{
				// Check Correct Player Input
				if(m_PlayerTwoMisses < 4 && Input.GetKeyDown(m_PlayerTwoInput))
				{
					m_PlayerTwoPressed = true;
				}
				
				// Check Player Two Input
				if(m_PlayerTwoMisses < 4 && m_PlayerTwoPressed == false)
				{
					if(m_PlayerTwoInput != "b"
					   && Input.GetKeyDown("b"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "g"
					   && Input.GetKeyDown("g"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "h"
					   && Input.GetKeyDown("h"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "i"
					   && Input.GetKeyDown("i"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "j"
					   && Input.GetKeyDown("j"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "k"
					   && Input.GetKeyDown("k"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "l"
					   && Input.GetKeyDown("l"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "m"
					   && Input.GetKeyDown("m"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "n"
					   && Input.GetKeyDown("n"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "o"
					   && Input.GetKeyDown("o"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "p"
					   && Input.GetKeyDown("p"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "u"
					   && Input.GetKeyDown("u"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					if(m_PlayerTwoInput != "y"
					   && Input.GetKeyDown("y"))
					{
						m_PlayerTwoMisses++;
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
				}
			}
			else
			{
				// Check Player One Input
				if(m_PlayerOneMisses < 4 && m_PlayerOnePressed == false)
				{
					if(m_PlayerOneInput != "b"
					   && Input.GetKeyDown("b"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "g"
					   && Input.GetKeyDown("g"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "h"
					   && Input.GetKeyDown("h"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "i"
					   && Input.GetKeyDown("i"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "j"
					   && Input.GetKeyDown("j"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "k"
					   && Input.GetKeyDown("k"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "l"
					   && Input.GetKeyDown("l"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "m"
					   && Input.GetKeyDown("m"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "n"
					   && Input.GetKeyDown("n"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "o"
					   && Input.GetKeyDown("o"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "p"
					   && Input.GetKeyDown("p"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "u"
					   && Input.GetKeyDown("u"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					
					if(m_PlayerOneInput != "y"
					   && Input.GetKeyDown("y"))
					{
						m_PlayerOneMisses++;
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
				}
				
				// The computer "presses" once m_AIClickTime seconds have passed since the prompt.
				// It never misfires.
				m_AITimer += Time.deltaTime;
				
				if(m_AITimer >= m_AIClickTime)
				{
					m_PlayerTwoPressed = true;
				}
			}
			
			// Check Winner
			if(m_Timer >= m_DrawDelay || (m_PlayerOnePressed && m_PlayerTwoPressed))
			{
				// Have the winners been decided already.
				if(m_Finished == false)
				{
					if(m_PlayerOnePressed && m_PlayerTwoPressed)
					{
						m_PlayerOneKey.text = "Draw";
						m_PlayerTwoKey.text = "Draw";
						
						m_PlayerOne.SetBool("IsShooting", true);
						m_PlayerTwo.SetBool("IsShooting", true);
						
						// Both have shot well
						m_PlayerOneScoreVar++;
						m_PlayerTwoScoreVar++;
						
						// Sparks as the bullets collide
						StartCoroutine(DoubleCollision());
						
						// Bullet and Casing
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					else if(m_PlayerOnePressed)
					{
						m_PlayerOneKey.text = "Win";
						m_PlayerTwoKey.text = "Lose";
						
						m_PlayerOne.SetBool("IsShooting", true);
						m_PlayerTwo.SetBool("IsDead", true);
						
						// Player One shot as he won
						m_PlayerOneScoreVar++;
						
						// Bullet and Casing
						StartCoroutine(PlayerOneBulletAndShell(0.1f));
					}
					else if(m_PlayerTwoPressed)
					{
						m_PlayerOneKey.text = "Lose";
						m_PlayerTwoKey.text = "Win";
						
						m_PlayerTwo.SetBool("IsShooting", true);
						m_PlayerOne.SetBool("IsDead", true);
						
						// Player Two shot as he won
						m_PlayerTwoScoreVar++;
						
						// Bullet and Casing
						StartCoroutine(PlayerTwoBulletAndShell(0.1f));
					}
					
					// Draw the scores
					m_PlayerOneScore.text = m_PlayerOneScoreVar.ToString();
					m_PlayerTwoScore.text = m_PlayerTwoScoreVar.ToString();
					
					// Update some variables
					m_Finished = true;
					// Reused as the auto-restart countdown from here on.
					m_Timer = 0;
				}
			}
		}
	}
	#endregion
	
	#region Other Methods
	// Called when the game needs to reset the game state, and possibly when the game first starts
	private void ResetGame()
	{
		// Check to see if this is the first run
		if(m_FirstRun == false)
		{
			// Upload to the web server this information
			StartCoroutine(UploadFinishedGame());
			
			while(m_CollectingData == true)
			{
				
			}
		}
		else
		{
			// SwitchToGame calls this to begin a match, when there is no finished round to report.
			m_FirstRun = false;
		}
		
		m_CollectingData = true;
		
		// Reset the evaluation UI.
		if(m_PlayerOnePressed == false)
		{
			m_PlayerOneReaction.text = "N/A";
		}
		
		if(m_PlayerTwoPressed == false)
		{
			m_PlayerTwoReaction.text = "N/A";
		}

		// Reset State
		m_Finished = false;
		m_Activated = false;
		
		m_PlayerOnePressed = false;
		m_PlayerTwoPressed = false;

		m_Timer = 0;
		// The float overload of Random.Range includes both ends, so the wait can be exactly the
		// minimum or the maximum.
		m_Time = UnityEngine.Random.Range(m_MinimumWaitTime, m_MaximumWaitTime);
		
		// Check Single or Multiplayer
		if(m_IsSinglePlayer == true)
		{
			// Choose random keys in Single-Player
			m_PlayerOneInput = m_SinglePlayerKeys[UnityEngine.Random.Range(0, m_SinglePlayerKeys.Length)].ToString();
			m_PlayerTwoInput = m_SinglePlayerKeys[UnityEngine.Random.Range(0, m_SinglePlayerKeys.Length)].ToString();
			
			// Make sure they don't use the same keys
			while(m_PlayerTwoInput == m_PlayerOneInput)
			{
				m_PlayerTwoInput = m_SinglePlayerKeys[UnityEngine.Random.Range(0, m_SinglePlayerKeys.Length)].ToString();
			}
		}
		else
		{
			// Choose a random key for each player
			m_PlayerOneInput = m_PlayerOneKeys[UnityEngine.Random.Range(0, m_PlayerOneKeys.Length)].ToString();
			m_PlayerTwoInput = m_PlayerTwoKeys[UnityEngine.Random.Range(0, m_PlayerTwoKeys.Length)].ToString();
		}

		// Reset the characters
		m_PlayerOne.SetBool("IsShooting", false);
		m_PlayerTwo.SetBool("IsShooting", false);
		
		m_PlayerOne.SetBool("IsDead", false);
		m_PlayerTwo.SetBool("IsDead", false);

		// Reset variables
		m_PlayerOneKey.text = "...";
		m_PlayerTwoKey.text = "...";

		m_PlayerOneReactionTime = 0;
		m_PlayerTwoReactionTime = 0;

		m_PlayerOneMisses = 0;
		m_PlayerTwoMisses = 0;
		
		// Setup Single-Player Variables
		m_AITimer = 0;
		// The int overload excludes the upper bound, so the roll is 1, 2 or 3. A roll of 1 (one in
		// three) gives a slow computer of 1.3 to 2 seconds. Otherwise it takes 0.9 to 1.3 seconds.
		m_AIClickTime = UnityEngine.Random.Range(1, 4) == 1 ? UnityEngine.Random.Range(1.3f, 2f) : UnityEngine.Random.Range(0.9f, 1.3f);
	}

	// Used to setup the characters before returning to the actual game
	private void SetupCharacters()
	{
		// Destroy the current characters if we need the space
		if(m_PlayerOneGameObject != null)
		{
			Object.Destroy(m_PlayerOneGameObject);
		}
		
		if(m_PlayerTwoGameObject != null)
		{
			Object.Destroy(m_PlayerTwoGameObject);
		}
		
		// Instantiate the characters at the desired locations, with correct rotations and prefab reference
		m_PlayerOneGameObject = Object.Instantiate(m_Characters[m_PlayerOneSelectionID], m_GamePlayerOne.transform.position, m_GamePlayerOne.transform.rotation) as GameObject;
		m_PlayerOne = m_PlayerOneGameObject.GetComponent<Animator>();
		// Each character prefab must have these marker components in its children, or the shot
		// effects have no spawn point.
		m_PlayerOneParticleLocation = m_PlayerOneGameObject.GetComponentInChildren<MinigGame_Duel_ParticleLocation>().gameObject;
		m_PlayerOneShellLocation = m_PlayerOneGameObject.GetComponentInChildren<MiniGame_Duel_CasingLoctation>().gameObject;

		// Randomize the opponent incase there is single-player mode
		if(m_IsSinglePlayer)
		{
			// Picked again on every match start and can match player one's character. The tracking
			// upload counts it as player two.
			m_PlayerTwoSelectionID = UnityEngine.Random.Range(0, m_Characters.Count);
		}
		
		m_PlayerTwoGameObject = Object.Instantiate(m_Characters[m_PlayerTwoSelectionID], m_GamePlayerTwo.transform.position, m_GamePlayerTwo.transform.rotation) as GameObject;
		m_PlayerTwo = m_PlayerTwoGameObject.GetComponent<Animator>();
		m_PlayerTwoParticleLocation = m_PlayerTwoGameObject.GetComponentInChildren<MinigGame_Duel_ParticleLocation>().gameObject;
		m_PlayerTwoShellLocation = m_PlayerTwoGameObject.GetComponentInChildren<MiniGame_Duel_CasingLoctation>().gameObject;
	}
	#endregion

	#region Button Controls
	/// <summary>
	/// Receives the action names from the UI buttons. Unknown names are ignored.
	/// </summary>
	public void ButtonInput(string a_Action)
	{
		switch(a_Action)
		{
			case "SinglePlayer":
				m_IsSinglePlayer = true;
				SwitchToSelection();
				break;
			
			case "MultiPlayer":
				m_IsSinglePlayer = false;
				SwitchToSelection();
				break;
			
			case "Exit":
				Application.Quit();
				break;
			
			case "Credits":
				SwitchToCredits();
				break;
			
			case "Controls":
				SwitchToControls();
				break;
			
			case "SteamGreenLight":
				Application.OpenURL("http://games.example/clickthrough.php?game=shepdoog&request=greenlight");
				break;
			
			case "Website":
				Application.OpenURL("http://games.example/clickthrough.php?game=shepdoog&request=website");
				break;
		}
	}
	#endregion
	
	#region Menu Methods
	public void SwitchToCredits()
	{
		// Create the translator, this translator is developer generic and is implemented in Helper_Translator
		// All that is required is to add the component to the object you wish, and setup the correct variables
		// using the component attached to the camera for this component.
		
		// Have to set this up because Unity sucks and doesn't show text features when using strings
		m_Credits.SetActive(true);
		
		// The state changes at once, while the camera move is left to the added Helper_Translator
		// over m_TransitionTime.
		m_CurrentState = eGameState.Credits;
		Helper_Translator credits = m_Camera.gameObject.AddComponent<Helper_Translator>();
		credits.m_StartLocation = m_Camera.transform.position;
		credits.m_EndLocation = m_CreditsCameraTarget.transform.position;
		credits.m_StartRotation = m_Camera.transform.rotation;
		credits.m_EndRotation = m_CreditsCameraTarget.transform.rotation;
		credits.m_UseRotation = true;
		credits.m_TransitionTime = m_TransitionTime;
		credits.m_PosTransition = m_TransitionCurve;
		credits.m_RotTransition = m_TransitionCurve;
	}
	
	public void SwitchToMenu()
	{
		// Create the translator, this translator is developer generic and is implemented in Helper_Translator
		// All that is required is to add the component to the object you wish, and setup the correct variables
		// using the component attached to the camera for this component.
		m_CurrentState = eGameState.Menu;
		Helper_Translator menu = m_Camera.gameObject.AddComponent<Helper_Translator>();
		menu.m_StartLocation = m_Camera.transform.position;
		menu.m_EndLocation = m_MenuCameraTarget.transform.position;
		menu.m_StartRotation = m_Camera.transform.rotation;
		menu.m_EndRotation = m_MenuCameraTarget.transform.rotation;
		menu.m_UseRotation = true;
		menu.m_TransitionTime = m_TransitionTime;
		menu.m_PosTransition = m_TransitionCurve;
		menu.m_RotTransition = m_TransitionCurve;
	}
	
	public void SwitchToSelection()
	{
		// We came from the menu
		if(m_CurrentState == eGameState.Menu)
		{
			// Check to destroy the characters.
			if(m_PlayerOneSelectionObject != null)
			{
				Object.Destroy(m_PlayerOneSelectionObject);
				m_PlayerOneSelectionObject = null;
			}
			
			if(m_PlayerTwoSelectionObject != null)
			{
				Object.Destroy(m_PlayerTwoSelectionObject);
				m_PlayerTwoSelectionObject = null;
			}
			
			// Have to set this up because Unity sucks and doesn't show text features
			// check when using strings
			m_Credits.SetActive(false);
		}

		// Check Player One and Two
		if(m_IsSinglePlayer == false)
		{
			// Objects that already exist, such as when returning from the game, are kept and
			// walked back instead of spawned again.
			if(m_PlayerOneSelectionObject == null)
			{
				m_PlayerOneSelectionObject = Object.Instantiate(m_Characters[m_PlayerOneSelectionID]) as GameObject;
				m_PlayerOneSelectionObject.transform.position = m_SelectionPlayerOne.transform.position;
				m_PlayerOneSelectionObject.transform.rotation = m_SelectionPlayerOne.transform.rotation;
			}
			
			if(m_PlayerTwoSelectionObject == null)
			{
				m_PlayerTwoSelectionObject = Object.Instantiate(m_Characters[m_PlayerTwoSelectionID]) as GameObject;
				m_PlayerTwoSelectionObject.transform.position = m_SelectionPlayerTwo.transform.position;
				m_PlayerTwoSelectionObject.transform.rotation = m_SelectionPlayerTwo.transform.rotation;
			}
			
			// Turn Off Single Player UI
			m_SinglePlayerKeyUI.SetActive(false);
			
			// Turn On Multiplayer UI
			m_PlayerOneKeyUI.SetActive(true);
			m_PlayerTwoKeyUI.SetActive(true);
		}
		else
		{
			if(m_PlayerOneSelectionObject == null)
			{
				m_PlayerOneSelectionObject = Object.Instantiate(m_Characters[m_PlayerOneSelectionID]) as GameObject;
				m_PlayerOneSelectionObject.transform.position = m_SelectionSinglePlayer.transform.position;
				m_PlayerOneSelectionObject.transform.rotation = m_SelectionSinglePlayer.transform.rotation;
			}
			
			// Turn On Single Player UI
			m_SinglePlayerKeyUI.SetActive(true);
			
			// Turn Off Multiplayer UI
			m_PlayerOneKeyUI.SetActive(false);
			m_PlayerTwoKeyUI.SetActive(false);
		}
		
		// Check if we came from game, as we need to move the characters back to their initial spots.
		if(m_CurrentState == eGameState.Game)
		{
			// Handle player one
			m_PlayerOneSelectionObject.GetComponent<NavMeshAgent>().SetDestination((m_IsSinglePlayer ? m_SelectionSinglePlayer : m_SelectionPlayerOne).transform.position);
			
			// Check single or multiplayer mode as we need to handle the second player
			if(!m_IsSinglePlayer)
			{
				m_PlayerTwoSelectionObject.GetComponent<NavMeshAgent>().SetDestination(m_SelectionPlayerTwo.transform.position);
			}
		}
		
		m_CurrentState = eGameState.Selection;
		
		m_InGameUI.SetActive(false);
		
		Helper_Translator selection = m_Camera.gameObject.AddComponent<Helper_Translator>();
		selection.m_StartLocation = m_Camera.transform.position;
		selection.m_EndLocation = m_SelectionCameraTarget.transform.position;
		selection.m_StartRotation = m_Camera.transform.rotation;
		selection.m_EndRotation = m_SelectionCameraTarget.transform.rotation;
		selection.m_UseRotation = true;
		selection.m_TransitionTime = m_TransitionTime;
		selection.m_PosTransition = m_TransitionCurve;
		selection.m_RotTransition = m_TransitionCurve;
	}
	
	public void SwitchToControls()
	{
		// Create the translator, this translator is developer generic and is implemented in Helper_Translator
		// All that is required is to add the component to the object you wish, and setup the correct variables
		// using the component attached to the camera for this component.
		m_CurrentState = eGameState.Controls;
		Helper_Translator controls = m_Camera.gameObject.AddComponent<Helper_Translator>();
		controls.m_StartLocation = m_Camera.transform.position;
		controls.m_EndLocation = m_ControlsTarget.transform.position;
		controls.m_StartRotation = m_Camera.transform.rotation;
		controls.m_EndRotation = m_ControlsTarget.transform.rotation;
		controls.m_UseRotation = true;
		controls.m_TransitionTime = m_TransitionTime;
		controls.m_PosTransition = m_TransitionCurve;
		controls.m_RotTransition = m_TransitionCurve;
	}
	
	public void SwitchToGame()
	{
		// Setup the current characters first, so the new game upload counts the opponent picked
		SetupCharacters();
		
		// These steps happen only when starting from selection: walking the characters off and
		// uploading the new match. The scores below are reset on every call.
		if(m_CurrentState == eGameState.Selection)
		{
			// Handle player one
			m_PlayerOneSelectionObject.GetComponent<NavMeshAgent>().SetDestination((m_IsSinglePlayer ? m_SelectionSinglePlayerOff : m_SelectionPlayerOneOff).transform.position);
			// Keeps the characters facing the same way while they walk off.
			m_PlayerOneSelectionObject.GetComponent<NavMeshAgent>().updateRotation = false;
			
			// Check single or multiplayer mode as we need to handle the second player
			if(!m_IsSinglePlayer)
			{
				m_PlayerTwoSelectionObject.GetComponent<NavMeshAgent>().SetDestination(m_SelectionPlayerTwoOff.transform.position);
				m_PlayerTwoSelectionObject.GetComponent<NavMeshAgent>().updateRotation = false;
			}
			
			// Upload to the web server this information
			StartCoroutine(UploadNewGame());
		}
		
		// Reset the score
		m_CurrentState = eGameState.Game;
		
		m_PlayerOneScoreVar = 0;
		m_PlayerTwoScoreVar = 0;
		m_PlayerOneScore.text = "0";
		m_PlayerTwoScore.text = "0";
		
		m_InGameUI.SetActive(true);
		
		Helper_Translator game = m_Camera.gameObject.AddComponent<Helper_Translator>();
		game.m_StartLocation = m_Camera.transform.position;
		game.m_EndLocation = m_GameCameraTarget.transform.position;
		game.m_StartRotation = m_Camera.transform.rotation;
		game.m_EndRotation = m_GameCameraTarget.transform.rotation;
		game.m_UseRotation = true;
		game.m_TransitionTime = m_TransitionTime;
		game.m_PosTransition = m_TransitionCurve;
		game.m_RotTransition = m_TransitionCurve;
		
		// Now make sure the game is setup
		ResetGame();
	}
	#endregion

	#region Effect Methods
	private IEnumerator DoubleCollision()
	{
		// Waits slightly longer than the 0.1-second shot coroutines, so the collision appears
		// after the muzzle flashes.
		yield return new WaitForSeconds(0.12f);
		
		GameObject gameObj = Object.Instantiate(m_BulletCollide, m_BulletCollidePosition.transform.position, Quaternion.identity) as GameObject;
		Rigidbody rigidbodyObj = gameObj.GetComponent<Rigidbody>();
		// The impulse is mostly horizontal, with at most 0.1 vertical, so the collided bullets
		// scatter sideways.
		rigidbodyObj.AddForce(new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-1.0f, 1.0f)), ForceMode.Impulse);
		rigidbodyObj.AddTorque(new Vector3(UnityEngine.Random.Range(-10.0f, 10f), UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)), ForceMode.Impulse);
		
		yield break;
	}
	
	private IEnumerator PlayerOneBulletAndShell(float a_Delay = 0.1f)
	{
		yield return new WaitForSeconds(a_Delay);
		
		Object.Instantiate(m_GunParticle, m_PlayerOneParticleLocation.transform.position, m_PlayerOneParticleLocation.transform.rotation);
		
		GameObject gameObj = Object.Instantiate(m_BulletShell, m_PlayerOneShellLocation.transform.position, m_PlayerOneShellLocation.transform.rotation) as GameObject;
		Rigidbody rigidbodyObj = gameObj.GetComponent<Rigidbody>();
		// The upward push is rotated into the marker's frame, so the casing is ejected along the
		// marker's local up.
		rigidbodyObj.AddForce(m_PlayerOneShellLocation.transform.rotation * new Vector3(0.0f, 4, 0.0f), ForceMode.Impulse);
		rigidbodyObj.AddTorque(new Vector3(UnityEngine.Random.Range(-10.0f, 10f), UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)), ForceMode.Impulse);
		
		yield break;
	}
	
	private IEnumerator PlayerTwoBulletAndShell(float a_Delay = 0.1f)
	{
		yield return new WaitForSeconds(a_Delay);
		
		Object.Instantiate(m_GunParticle, m_PlayerTwoParticleLocation.transform.position, m_PlayerTwoParticleLocation.transform.rotation);
		
		GameObject gameObj = Object.Instantiate(m_BulletShell, m_PlayerTwoShellLocation.transform.position, Quaternion.identity) as GameObject;
		Rigidbody rigidbodyObj = gameObj.GetComponent<Rigidbody>();
		rigidbodyObj.AddForce(m_PlayerTwoShellLocation.transform.rotation * new Vector3(0.0f, 4, 0.0f), ForceMode.Impulse);
		rigidbodyObj.AddTorque(new Vector3(UnityEngine.Random.Range(-10.0f, 10f), UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)), ForceMode.Impulse);
		
		yield break;
	}
	#endregion
	
	#region Web Methods
	private IEnumerator CheckWebConnection()
	{
		WWW connectionCheckLink = new WWW(m_URLCheckConnection);
		yield return connectionCheckLink;

		// An empty error after the request completes is treated as having a connection.
		if(!string.IsNullOrEmpty(connectionCheckLink.error))
		{
			m_HasInternetConnection = false;
		}
		else
		{
			m_HasInternetConnection = true;
		}
	}

	/// <summary>
	/// Uploads the total time the game was open and the time spent playing to the web server.
	/// </summary>
	private void UploadGameStats()
	{
		WWWForm data = new WWWForm();

		string gameData = string.Empty;

		// Builds a JSON object by hand. Only the last field has no trailing comma.
		gameData += "\"TimeOpen\":" + Mathf.FloorToInt(m_TotalGameTime) + ",";
		gameData += "\"TimePlayed\":" + Mathf.FloorToInt(m_TotalPlayTime) + ",";
		gameData += "\"GameLaunched\":true";
		
		data.AddField("gamedata", "{" + gameData + "}");
		
		WWW link = new WWW(m_URLTracking, data);
		
		while(!link.isDone)
		{
			
		}

		if(!string.IsNullOrEmpty(link.error))
		{
			Debug.Log("Error");
		}
		else
		{
			Debug.Log(link.isDone);
			Debug.Log(link.text);
		}
	}

	/// <summary>
	/// Uploads a new game to the web server using information held in this MiniGame_Duel class.
	/// Information will be stored about the game mode and the characters used, to determine
	/// what characters may be under or over powered in the game.
	/// </summary>
	private IEnumerator UploadNewGame()
	{
		WWWForm data = new WWWForm();

		string gameData = string.Empty;
		
		// Check Single Player or MultiPlayer
		if(m_IsSinglePlayer)
		{
			gameData += "\"SPGame\":1,";
		}
		else
		{
			gameData += "\"MPGame\":1,";
		}
		
		// Check the chosen characters
		if(m_PlayerOneSelectionID == 1 || m_PlayerTwoSelectionID == 1)
		{
			gameData += "\"DoogChosen\":" + (m_PlayerOneSelectionID == 1 && m_PlayerTwoSelectionID == 1 ? "2" : "1") + ",";
		}
		if(m_PlayerOneSelectionID == 5 || m_PlayerTwoSelectionID == 5)
		{
			gameData += "\"DropbearChosen\":" + (m_PlayerOneSelectionID == 5 && m_PlayerTwoSelectionID == 5 ? "2" : "1") + ",";
		}
		if(m_PlayerOneSelectionID == 6 || m_PlayerTwoSelectionID == 6)
		{
			gameData += "\"KangarooChosen\":" + (m_PlayerOneSelectionID == 6 && m_PlayerTwoSelectionID == 6 ? "2" : "1") + ",";
		}
		if(m_PlayerOneSelectionID == 3 || m_PlayerTwoSelectionID == 3)
		{
			gameData += "\"LadyChosen\":" + (m_PlayerOneSelectionID == 3 && m_PlayerTwoSelectionID == 3 ? "2" : "1") + ",";
		}
		if(m_PlayerOneSelectionID == 4 || m_PlayerTwoSelectionID == 4)
		{
			gameData += "\"ManChosen\":" + (m_PlayerOneSelectionID == 4 && m_PlayerTwoSelectionID == 4 ? "2" : "1") + ",";
		}
		if(m_PlayerOneSelectionID == 0 || m_PlayerTwoSelectionID == 0)
		{
			gameData += "\"NedKellyChosen\":" + (m_PlayerOneSelectionID == 0 && m_PlayerTwoSelectionID == 0 ? "2" : "1") + ",";
		}
		if(m_PlayerOneSelectionID == 2 || m_PlayerTwoSelectionID == 2)
		{
			gameData += "\"SheriffChosen\":" + (m_PlayerOneSelectionID == 2 && m_PlayerTwoSelectionID == 2 ? "2" : "1") + ",";
		}
		if(m_PlayerOneSelectionID == 7 || m_PlayerTwoSelectionID == 7)
		{
			gameData += "\"SpaceBearChosen\":" + (m_PlayerOneSelectionID == 7 && m_PlayerTwoSelectionID == 7 ? "2" : "1") + ",";
		}

		if(gameData == string.Empty)
		{
			yield break;
		}
		
		// "Empty":0 closes the object after the trailing comma left by the last field.
		data.AddField("gamedata", "{" + gameData + "\"Empty\":0}");

		WWW link = new WWW(m_URLTracking, data);
		yield return link;

		if(!string.IsNullOrEmpty(link.error))
		{
			Debug.Log("Error");
		}
		else
		{
			Debug.Log(link.isDone);
			Debug.Log(link.text);
		}
	}

	/// <summary>
	/// Uploads a finished game to the web server using information held in this MiniGame_Duel class.
	/// Information will be stored about the input keys used, whether they were hit, and how many
	/// misclicks (wrong keys pressed) were made per input key.
	/// </summary>
	private IEnumerator UploadFinishedGame()
	{
		WWWForm data = new WWWForm();

		string gameData = string.Empty;

		// Check Single-Player or Multiplayer
		if(m_IsSinglePlayer)
		{
			// In single player only player one's key is reported. The computer's key and presses
			// are not tracked.
			gameData += "\"" + m_PlayerOneInput.ToUpper() + "Count\":1,";
			
			if(m_PlayerOnePressed)
			{
				gameData += "\"" + m_PlayerOneInput.ToUpper() + "Hit\":1,";
			}
			
			if(m_PlayerOneMisses > 0)
			{
				gameData += "\"" + m_PlayerOneInput.ToUpper() + "Miss\":" + m_PlayerOneMisses + ",";
			}
		}
		else
		{
			gameData += "\"" + m_PlayerOneInput.ToUpper() + "Count\":1,";
			gameData += "\"" + m_PlayerTwoInput.ToUpper() + "Count\":1,";
			
			if(m_PlayerOnePressed)
			{
				gameData += "\"" + m_PlayerOneInput.ToUpper() + "Hit\":1,";
			}

			if(m_PlayerTwoPressed)
			{
				gameData += "\"" + m_PlayerTwoInput.ToUpper() + "Hit\":1,";
			}

			if(m_PlayerOneMisses > 0)
			{
				gameData += "\"" + m_PlayerOneInput.ToUpper() + "Miss\":" + m_PlayerOneMisses + ",";
			}
			
			if(m_PlayerTwoMisses > 0)
			{
				gameData += "\"" + m_PlayerTwoInput.ToUpper() + "Miss\":" + m_PlayerTwoMisses + ",";
			}
		}
		
		// Set before the first yield. StartCoroutine runs the body up to there immediately, so the
		// flag is already false when ResetGame continues.
		m_CollectingData = false;
		
		if(gameData == string.Empty)
		{
			yield break;
		}
		
		data.AddField("gamedata", "{" + gameData + "\"Empty\":0}");

		WWW link = new WWW(m_URLTracking, data);
		yield return link;

		if(!string.IsNullOrEmpty(link.error))
		{
			Debug.Log("Error");
		}
		else
		{
			Debug.Log(link.isDone);
			Debug.Log(link.text);
		}
	}
	#endregion
}
