using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static GameTests;

public class EnemyAITests
{
	static Vector3 Destination => GameObject.Find("EnemyAI").GetComponent<NavMeshAgent>().destination;

	/// <summary>
	/// Passes within 0.2 of (x, 0, z); on failure the message shows the actual vector.
	/// </summary>
	static void AssertNear(float x, float z, Vector3 actual) => Assert.True(Vector3.Distance(new Vector3(x, 0, z), actual) < 0.2f, actual.ToString());

	[Fact]
	public void PatrolWalksTheWaypointsInOrderWithBreaksAndWrapsToTheFirst()
	{
		// After 2.5 s the enemy stands short of a waypoint, at z 7.1.
		Play("Game", "wait 2.5");
		Vector3 stop = Find("EnemyAI").position;
		AssertNear(0, 7.1f, stop);

		// Still after 1.4 s but moving by 1.7 s, so the break ends between the two.
		Run("wait 1.4");
		Assert.Equal(stop, Find("EnemyAI").position);
		Run("wait 0.3");
		Assert.NotEqual(stop, Find("EnemyAI").position);

		List<Vector3> route = new List<Vector3> { Destination };
		// 52 samples of 0.25 s span 13 s; a destination is recorded only when it moves by more
		// than 0.1.
		for (int i = 0; i < 52; i++)
		{
			Run("wait 0.25");
			if (Vector3.Distance(route[^1], Destination) > 0.1f)
			{ route.Add(Destination); }
		}
		Assert.Equal("(8.00, 0.00, 8.00) (8.00, 0.00, 0.00) (0.00, 0.00, 0.00) (0.00, 0.00, 8.00)", string.Join(" ", route));
	}

	/// <summary>
	/// Cases come in pairs on either side of a limit: z 15.4 against 15.8 for range, (9.82, 2.13)
	/// against (9.88, 1.78) for the cone.
	/// </summary>
	[Theory]
	[InlineData(3, 10, true)]
	[InlineData(-6, 12, false)]
	[InlineData(9.82f, 2.13f, true)]
	[InlineData(9.88f, 1.78f, false)]
	[InlineData(0, 15.4f, true)]
	[InlineData(0, 15.8f, false)]
	public void SightNeedsRangeConeAndAClearLineAndLeadsToThePlayer(float x, float z, bool seen)
	{
		// Stop first, so only sight can move the enemy; 5 s lets it reach the player.
		Play("Game", "click Stop", "wait 0.1", $"move Player {x} 0 {z}", "wait 5");

		Assert.Equal(seen, Vector3.Distance(Find("Player").position, Destination) < 0.01f);
		Assert.Equal(seen, Vector3.Distance(Find("Player").position, Find("EnemyAI").position) < 1);
	}

	[Fact]
	public void LostPlayerIsLeftAfterThreeSecondsForTheLastPointAndThePatrol()
	{
		// The player leaves sight at 5 s, so the 3 s timer ends between the 2.9 s and 3.1 s
		// checks.
		Play("Game", "wait 4.5", "move Player 16 0 8", "wait 0.5", "move Player 0 0 -20", "wait 2.9");
		AssertNear(16, 8, Destination);

		Run("wait 0.2");
		AssertNear(0, 7.1f, Destination);

		Run("wait 8");
		AssertNear(8, 0, Destination);
	}

	[Fact]
	public void SeeingThePlayerAgainCancelsTheTimerAndEachLaterLossStartsANewOne()
	{
		// The second sighting comes 1 s into the first timer, and no " go" follows, so that timer
		// was cancelled.
		Play("Game", "click Stop", "wait 0.1", "move Player 3 0 10", "wait 0.5", "move Player 0 0 -20", "wait 1", "move Player 3 0 10", "wait 3");
		Assert.Equal(0, Printed(" go"));

		Run("move Player 0 0 -20", "wait 2.9");
		Assert.Equal(0, Printed(" go"));
		Run("wait 0.2");
		Assert.Equal(1, Printed(" go"));

		Run("move Player 3 0 10", "wait 0.5", "move Player 0 0 -20", "wait 3.1");
		Assert.Equal(2, Printed(" go"));
	}

	[Theory]
	[InlineData("Stop", 0, 8)]
	[InlineData("Go to Player", 0, -20)]
	[InlineData("Patrol normal", 8, 8)]
	[InlineData("Reverse direction", 0, 0)]
	[InlineData("Go to previous location", 0, 7.1f)]
	public void DebuggerButtonsRedirectTheEnemy(string label, float x, float z)
	{
		Play("Game", "wait 2.5");
		Vector3 stop = Find("EnemyAI").position;
		Run("click " + label, "wait 3");

		AssertNear(x, z, Destination);
		// Only Stop and Go to previous location leave the enemy where it stood.
		Assert.Equal(label == "Stop" || label == "Go to previous location", Vector3.Distance(stop, Find("EnemyAI").position) < 0.01f);
	}

	[Fact]
	public void PatrolRandomWalksToPointsOnTheFloorWithinWalkRadius()
	{
		Play("Game", "click Patrol random", "wait 0.1");
		Vector3 first = Destination;

		Assert.Equal(0, first.y);
		Assert.True(Vector3.Distance(first, Find("EnemyAI").position) <= 20);
		Run("wait 16");
		Assert.NotEqual(first, Destination);
	}

	[Fact]
	public void MoveAskedForDuringABreakIsIgnored()
	{
		// The move comes during the break, so the destination stays at the waypoint (0, 8).
		Play("Game", "wait 2.5", "move Player 0 0 14", "wait 1");

		AssertNear(0, 7.1f, Find("EnemyAI").position);
		AssertNear(0, 8, Destination);
	}

	[Fact]
	public void ToggleDebugModeFlipsTheFlag()
	{
		Play("Game", "send EnemyAI ToggleDebugMode", "show EnemyAI");
		Assert.Equal(1, Printed("debugMode False"));
	}
}
