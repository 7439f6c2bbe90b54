/*
 * Tests drive a scene through text commands (send a message to a named object, wait seconds, press
 * a key, move the mouse), then check engine state and what was printed. Play swaps Console output
 * for a fresh StringWriter, loads the scene and runs commands; Run then continues in that same
 * scene, and Printed searches everything written since Play. Play must come before Run or Printed
 * in each test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Replaced on every Play, so Printed only sees output from the current test; it is null before
	/// the first Play.
	/// </summary>
	static StringWriter output;

	/// <summary>Loads the example's scene and runs the example's commands on it; what it prints is kept.</summary>
	public static void Play(string scene, params string[] commands)
	{
		Console.SetOut(output = new StringWriter());
		GameScene.Load(scene);
		Run(commands);
	}

	public static void Run(params string[] commands) => Array.ForEach(commands, GameScene.Run);

	/// <summary>
	/// Counts matching lines, not occurrences: two matches on one line count as 1.
	/// </summary>
	public static int Printed(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));

	/// <summary>
	/// GameObject.Find returns null when no active object has that name, so reading transform then
	/// throws.
	/// </summary>
	public static Transform Find(string name) => GameObject.Find(name).transform;

	[Theory]
	[InlineData("Game", CursorLockMode.Locked, false)]
	[InlineData("StartGame", CursorLockMode.None, true)]
	public void SceneStartFindsThePlayerAndCameraAndSetsTheCursor(string scene, CursorLockMode lockState, bool visible)
	{
		// Starts the cursor in the opposite state, so the asserts prove the scene set it.
		Cursor.lockState = lockState == CursorLockMode.None ? CursorLockMode.Locked : CursorLockMode.None;
		Cursor.visible = !visible;
		Play(scene);

		Assert.Equal("Player", GameManager.Player.name);
		Assert.Equal("MainCamera", GameManager.GetPlayerCamera().name);
		Assert.Equal(Camera.main, GameManager.instance.currCamera);
		Assert.Equal(lockState, Cursor.lockState);
		Assert.Equal(visible, Cursor.visible);
	}

	[Fact]
	public void KeysAreLookedUpByName()
	{
		Play("Game");

		Assert.Equal(KeyCode.E, GLO_Inputs.GetKeyCode("Interact"));
		Assert.Equal(KeyCode.Escape, GLO_Inputs.GetKeyCode("Escape"));
		Assert.Equal(KeyCode.None, GLO_Inputs.GetKeyCode("Jump"));
	}

	[Fact]
	public void EscapePausesAndResumesTheGameAndThePlayingPrompt()
	{
		// Ringing is first heard between 1.9 and 2.1 seconds, so pressing E at 2.1 answers. The
		// mouse turn comes while paused, so the player must still face +z.
		Play("Game", "send FaxMachine BeginRinging", "wait 2.1", "press E", "wait 1", "press Escape", "wait 0.1", "mouse 90 0", "wait 0.1");
		AudioSource prompt = PromptAudioManager.instance.audioSource;

		Assert.True(GameManager.instance.isPaused && GameManager.instance.playerControlIsDisabled);
		Assert.True(GameObject.Find("PauseMenu").activeSelf);
		Assert.False(prompt.isPlaying);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
		Assert.Equal(1, Find("Player").forward.z);

		// Ten paused seconds, then Escape again; the prompt that stopped must play once more.
		Run("wait 10", "press Escape", "wait 0.1");

		Assert.False(GameManager.instance.isPaused || GameManager.instance.playerControlIsDisabled);
		Assert.Null(GameObject.Find("PauseMenu"));
		Assert.True(prompt.isPlaying);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
	}

	[Fact]
	public void MouseTurnsThePlayerAndTiltsTheCameraWhilePlayerLookIsEnabled()
	{
		// A 90-degree turn swings forward from +z to +x; tilting 30 degrees lifts the camera's
		// forward.y to about sin 30°, which is 0.5.
		Play("Game", "mouse 90 30", "wait 0.1");

		Assert.True(Vector3.Distance(Vector3.right, Find("Player").forward) < 0.01f);
		Assert.True(Find("MainCamera").forward.y > 0.49f);

		// While look is disabled the turn is ignored; once enabled, a second 90 degrees makes 180
		// in all, facing -z.
		Run("send GameManager DisablePlayerLook", "mouse 90 0", "wait 0.1");
		Assert.True(Vector3.Distance(Vector3.right, Find("Player").forward) < 0.01f);

		Run("send GameManager EnablePlayerLook", "mouse 90 0", "wait 0.1");
		Assert.True(Find("Player").forward.z < -0.99f);
	}

	[Fact]
	public void AnsweredCallStopsTheRingingAndPlaysTheIntroWithoutAKill()
	{
		Play("Game", "send FaxMachine BeginRinging", "wait 1.9");
		AudioSource ringing = GameObject.Find("FaxMachine").GetComponent<AudioSource>();
		Assert.False(ringing.isPlaying);

		Run("wait 0.2");
		Assert.True(ringing.isPlaying);

		Run("press E", "wait 16");
		Assert.False(ringing.isPlaying);
		Assert.Equal(1, Printed("Play intro"));
		Assert.False(GameManager.instance.playerIsDead);

		// Pressing E after the call has ended plays the end sound once and does not replay the
		// intro.
		Run("send FaxMachine EndCall", "press E", "wait 0.1");
		Assert.Equal(1, Printed("PlayOneShot endCall"));
		Assert.Equal(1, Printed("Play intro"));
	}

	[Fact]
	public void UnansweredCallKillsThePlayerAndTheControlsStayDisabled()
	{
		// Death falls between 16.9 and 17.1 seconds of unanswered ringing.
		Play("Game", "send FaxMachine BeginRinging", "wait 16.9");
		Assert.False(GameManager.instance.playerIsDead);

		Run("wait 0.2");
		Assert.True(GameManager.instance.playerIsDead);

		// After death the mouse no longer turns the player.
		Run("mouse 90 0", "wait 1");
		Assert.True(GameManager.instance.playerControlIsDisabled);
		Assert.Equal(1, Find("Player").forward.z);
	}

	[Fact]
	public void FadeEventsSetReadyToLoadAndPlayTheSiren()
	{
		Play("Game", "send Fade FinishedFading");
		Assert.True(UIManager.instance.readyToLoad);

		// Fading clears the readyToLoad flag that FinishedFading had set.
		Run("send Fade Fading", "send Fade PoliceSiren");
		Assert.False(UIManager.instance.readyToLoad);
		Assert.Equal(1, Printed("PlayOneShot policeSiren"));
	}
}
