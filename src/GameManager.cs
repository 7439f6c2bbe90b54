/*
 * Keeps global game state behind a static instance. Awake caches the player object and main
 * camera, and Start sets the cursor mode by scene and registers the input keys. While paused,
 * Update forces controls off and frees the cursor. The static player accessors read the cache, so
 * they need Awake to have run; EnemyAI reads PlayerPosition every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	private GameObject player;
	private Camera playerCamera;
	public Camera currCamera;

	public PlayerLook playerLookScript;

	[Tooltip("The GameObject container for the pause screen overlay.")]
	public GameObject pauseMenu;

	[Tooltip("Defines player state.")]
	public bool playerIsDead = false;
	[Tooltip("Defines status of player ability to control character.")]
	public bool playerControlIsDisabled = false;

	[Tooltip("Determines game state.")]
	public bool isPaused = false;



	private void Awake()
	{
		// Only the first GameManager becomes instance, but each Awake still writes the player and
		// camera into that instance.
		if (instance == null)
		{ instance = this; }

		instance.player = GameObject.FindGameObjectWithTag("Player");
		instance.playerCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}

	private void Start()
	{
		instance.playerControlIsDisabled = false;
		instance.playerIsDead = false;
		// Only the scene named "StartGame" keeps the cursor visible and free.
		if (SceneManager.GetActiveScene().name != "StartGame")
		{
			instance.HideLockCursor();
		}
		else
		{
			instance.ShowUnlockCursor();
		}


		GLO_Inputs.SetUpKeys();
		instance.currCamera = Camera.main;
	}

	private void Update()
	{
		// Player controls are re-enabled on every unpaused frame while the player lives, so a
		// DisablePlayerControls call from elsewhere lasts only until the next frame; after
		// GameOver they stay disabled.
		if (instance.isPaused)
		{
			instance.DisablePlayerControls();
			instance.ShowUnlockCursor();
			return;
		}

		if (!instance.playerIsDead)
		{ instance.EnablePlayerControls(); }
	}


	/// <summary>
	/// Pauses every AudioSource found when called; isPaused itself is not changed here.
	/// </summary>
	public void PauseGame()
	{
		AudioSource[] sources = FindObjectsOfType<AudioSource>();

		foreach (AudioSource audioS in sources)
		{ audioS.Pause(); }
	}

	public void UnPauseGame()
	{
		AudioSource[] sources = FindObjectsOfType<AudioSource>();

		foreach (AudioSource audioS in sources)
		{ 
			// The prompt audio source resumes only if PromptAudioManager reports a clip playing;
			// every other source always resumes.
			if (audioS != PromptAudioManager.instance.audioSource || PromptAudioManager.instance.isPlayingAClip){
			audioS.UnPause(); 
			}
		}
	}

	public void ShowUnlockCursor()
	{
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
	}

	public void HideLockCursor()
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}

	public void DisablePlayerControls()
	{
		instance.playerControlIsDisabled = true;
	}

	public void EnablePlayerControls()
	{
		instance.playerControlIsDisabled = false;
	}


	public void DisablePlayerLook()
	{
		instance.playerLookScript.enabled = false;
	}

	public void EnablePlayerLook()
	{
		instance.playerLookScript.enabled = true;
	}



	public void GameOver()
	{
		DisablePlayerControls();
	}


	public static GameObject Player
	{ get { return GetPlayerBody(); } }
	public static GameObject GetPlayerBody()
	{ return instance.player; }

	/// <summary>
	/// Reads the player's transform on each access, so the value is always current.
	/// </summary>
	public static Vector3 PlayerPosition
	{ get { return GetPlayerTransform().position; } }
	public static Transform GetPlayerTransform()
	{ return instance.player.transform; }

	public static GameObject GetPlayerCamera()
	{ return instance.playerCamera.gameObject; }

	public static void SetCurrentCamera(Camera cam)
	{
		instance.currCamera = cam;
	}
}
