/*
 * Draws a column of buttons in each OnGUI pass, and each click calls the matching Debug_ method on
 * the assigned EnemyAI.
 */
using UnityEngine;

public class EnemyAIDebugger : MonoBehaviour
{
	/// <summary>
	/// Must be assigned in the Inspector; every button dereferences it.
	/// </summary>
	public EnemyAI script;

	private void OnGUI()
	{
		// Stop ---------------
		if (GUILayout.Button("Stop"))
		{
			script.Debug_Stop();
		}


		// GoToPlayer ---------
		if (GUILayout.Button("Go to Player"))
		{
			script.Debug_GoToPlayer();
		}


		// Patrol -------------
		if (GUILayout.Button("Patrol normal"))
		{
			script.Debug_ReturnToPatrolling();
		}

		if (GUILayout.Button("Patrol random"))
		{
			script.Debug_PatrolRandom();
		}

		if (GUILayout.Button("Reverse direction"))
		{
			script.Debug_ReverseDirection();
		}


		// Return -------------
		if (GUILayout.Button("Go to previous location"))
		{
			script.Debug_GoToPreviousTarget();
		}
	}
}
