using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	[Tooltip("Set by the fade's animation events: true once the fade has finished.")]
	public bool readyToLoad = false;

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		// The pause overlay: Escape flips the game between paused and running.
		if (Input.GetKeyDown(GLO_Inputs.GetKeyCode("Escape")))
		{
			GameManager gameManager = GameManager.instance;
			gameManager.isPaused = !gameManager.isPaused;
			gameManager.pauseMenu.SetActive(gameManager.isPaused);

			if (gameManager.isPaused)
			{ gameManager.PauseGame(); }
			else
			{
				gameManager.UnPauseGame();
				// GameManager.Update only frees the cursor while paused, so it is locked again here.
				gameManager.HideLockCursor();
			}
		}
	}
}
