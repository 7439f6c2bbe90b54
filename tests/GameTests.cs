using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>Loads the example's scene and runs the example's commands on it.</summary>
	public static void Play(string scene, params string[] commands)
	{
		GameScene.Load(scene);
		foreach (string command in commands)
		{ GameScene.Run(command); }
	}

	[Theory]
	[InlineData("Game", CursorLockMode.Locked, false)]
	[InlineData("StartGame", CursorLockMode.None, true)]
	public void SceneStartFindsThePlayerAndCameraAndSetsTheCursor(string scene, CursorLockMode lockState, bool visible)
	{
		Cursor.lockState = lockState == CursorLockMode.None ? CursorLockMode.Locked : CursorLockMode.None;
		Cursor.visible = !visible;
		Play(scene);

		Assert.Equal("Player", GameManager.Player.name);
		Assert.Equal("MainCamera", GameManager.GetPlayerCamera().name);
		Assert.Equal(Camera.main, GameManager.instance.currCamera);
		Assert.Equal(KeyCode.E, GLO_Inputs.GetKeyCode("Interact"));
		Assert.Equal(lockState, Cursor.lockState);
		Assert.Equal(visible, Cursor.visible);
	}
}
