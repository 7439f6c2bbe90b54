/*
 * Moves a NavMesh agent along waypoint patrols, random wandering and chases of the player, using
 * coroutines to sequence arrival, pauses and returns. Awake takes the children of waypointsList as
 * the route and starts the patrol loop. Each Update pushes currMoveSpeed to the agent and animator
 * and runs the sight check. Every movement request goes through ChangeTarget and then Move, which
 * sets the destination and starts a coroutine that either pauses on arrival or stops there. The
 * patrol loops wait on the isGoingToDestination and isTakingBreak flags that those coroutines
 * clear. Seeing the player makes the agent head for it, and losing sight for three seconds sends
 * it back to its last recorded location.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyAI : MonoBehaviour
{
	public GameObject waypointsList;
	/// <summary>
	/// Direct children of waypointsList in hierarchy order, built once in Awake and indexed by
	/// waypointIndex.
	/// </summary>
	private List<Transform> waypoints;

	[Tooltip("How fast the AI walks")]
	public float walkSpeed = 3.5f;
	[Tooltip("How fast the AI runs")]
	public float runSpeed = 7f;
	/// <summary>
	/// Copied to agent.speed and the animator every frame; Move sets it to runSpeed or walkSpeed
	/// and ResetMovementStatus sets it to 0.
	/// </summary>
	protected float currMoveSpeed;

	private bool debugMode = true;

	[SerializeField] protected float walkRadius = 20;

	protected Transform currTarget;

	/// <summary>
	/// Null means there is no destination: Move returns early and GetRemainingDistance reports 0.
	/// </summary>
	protected Vector3? currTargetLocation = null;
	/// <summary>
	/// Starts at -1 so the first PatrolPoints call picks index 0 instead of advancing.
	/// </summary>
	private int waypointIndex;
	private int previousWaypointIndex;
	/// <summary>
	/// Set by the arrival coroutines when a destination is reached; ReturnToLastPoint walks back
	/// here.
	/// </summary>
	private Vector3 previousLocation;

	protected Direction currDirection;

	/// <summary>
	/// Coroutine handles are kept so a new run can stop the previous one before starting.
	/// </summary>
	private Coroutine C_TakeBreakOnArrival;

	private Coroutine C_ResumePreviousActivity;
	private Coroutine C_LostInterest;
	protected bool isMoving = false;
	protected bool isRunning = false;
	protected bool isAlerted = false;
	protected bool isTakingBreak = false;
	protected bool canRetarget = true;
	/// <summary>
	/// Set by Move and cleared only by StopOnPoint; the patrol loops wait for false before choosing
	/// the next point.
	/// </summary>
	bool isGoingToDestination = false;
	bool isReturning = false;

	public bool EnableSight = true;
	[Tooltip("How far the AI can see")]
	public float rangeOfVision = 15f;
	[Tooltip("The angle degree of which the AI can see")]
	[Range(0, 90)]
	public int angleDeg = 80;
	[Tooltip("The layer of which the player can be found")]
	public LayerMask playerMask;
	protected Transform eyes;
	private bool playerIsInRange;
	private bool playerIsInSight;
	private bool playerIsInCone;

	public bool EnableHearing = true;

	public bool EnableSmell = true;


	protected Animator animator;
	protected NavMeshAgent agent;
	private void Awake()
	{
		if (!animator)
		{ animator = GetComponent<Animator>(); }

		if (!agent)
		{ agent = GetComponent<NavMeshAgent>(); }

		// Initial setup
		agent.speed = walkSpeed;
		// A very high turn rate makes the agent face its path almost at once; acceleration is kept
		// at five times speed, e.g. walkSpeed 3.5 gives 17.5.
		agent.angularSpeed = 999;
		agent.acceleration = agent.speed * 5;

		isTakingBreak = false;
		canRetarget = true;

		// Enumerating a Transform yields its direct children, so nested grandchildren are not
		// waypoints.
		waypoints = waypointsList.transform.Cast<Transform>().ToList();
		currDirection = Direction.Forward;
		waypointIndex = -1;

		// Must be a direct child named "eyes"; UpdateEyes and DrawConeOfVision read it every
		// frame.
		eyes = transform.Find("eyes");
		if (eyes == null)
		{
			Debug.LogError("Don't forget to give eyes for " + name + ".");
		}

		// start
		StartCoroutine(I_PatrolPoints());
	}

	private void Update()
	{
		UpdateAnimations();
		UpdateAgent();

		if (EnableSight)
		{
			UpdateEyes();
		}

		if (EnableHearing)
		{
			UpdateEars();
		}
	}


	private void UpdateAgent()
	{
		agent.speed = currMoveSpeed;
		agent.acceleration = agent.speed * 5;
	}

	private void UpdateAnimations()
	{
		animator.SetBool("isRunning", isRunning);
		animator.SetFloat("moveSpeed", currMoveSpeed);
	}


	/// <summary>
	/// All three flags are reset and recomputed every frame, and the player is seen only when all
	/// three are true at once.
	/// </summary>
	private void UpdateEyes()
	{

		playerIsInRange = false;
		playerIsInSight = false;
		playerIsInCone = false;

		Vector3 playerDirection;

		// line of sights
		RaycastHit lineOfSight;




		// Check if player within range
		foreach (Collider player in Physics.OverlapSphere(eyes.position, rangeOfVision, playerMask))
		{
			// Only colliders on playerMask that also carry the Player tag count as in range.
			if (player.CompareTag("Player"))
			{
				playerIsInRange = true;
			}
		}



		// Check if player within line of sight
		playerDirection = GameManager.PlayerPosition - transform.position;
		playerDirection = playerDirection.normalized;

		// The ray has no length limit and starts at the body, so any collider between the agent
		// and the player blocks sight.
		Physics.Raycast(new Ray(transform.position, playerDirection), out lineOfSight);
		if (lineOfSight.collider != null && lineOfSight.collider.CompareTag("Player"))
		{
			playerIsInSight = true;
		}



		// Check if player within cone
		if (Vector3.Angle(eyes.forward, playerDirection) < angleDeg)
		{
			// Vector3.Angle gives 0 to 180, so with angleDeg 80 the player counts up to 80 degrees
			// to either side of eyes.forward.
			playerIsInCone = true;
		}




		// if don't see player, while alerted
		if ((!playerIsInSight || !playerIsInRange || !playerIsInCone)
		 && isAlerted && C_LostInterest == null)
		{
			// Starts the timer only when none is running, so each frame of lost sight does not
			// restart the three-second countdown.
			BeginLosingInterest();
		}



		// if see player (constant)
		if ((playerIsInSight && playerIsInRange && playerIsInCone))
		{
			// Seeing the player again cancels a pending lose-interest timer.
			if (C_LostInterest != null)
			{
				StopCoroutine(C_LostInterest);
				C_LostInterest = null;
			}
			isAlerted = true;
			// Called every frame while seen, so the destination follows the player's current
			// position.
			GoToPlayer();
		}


		// Debug
		if (debugMode)
		{
			DrawConeOfVision();

			if (playerIsInRange && playerIsInSight && playerIsInCone)
			{
				Debug.DrawLine(eyes.position, GameManager.PlayerPosition, Color.red, 1.0f);
			}
		}





	}


	private void UpdateEars()
	{

	}



	/// <summary>
	/// The first call goes to index 0; later calls advance one step in currDirection.
	/// </summary>
	private void PatrolPoints()
	{
		if (waypoints.Count == 0) { Debug.LogError("No waypoints set for " + name); return; }
		else
		{
			if (waypointIndex < 0)
			{ waypointIndex = 0; }
			else
			{ RotateWaypointIndex(); }
		}




		// GoToTarget copies the transform's position now, so a waypoint that moves later is not
		// followed.
		GoToTarget(waypoints[waypointIndex]);

	}

	private void PatrolRandom()
	{
		GoToPoint(GetRandomPoint());
	}


	private void ChangeTarget(Transform target)
	{
		currTarget = target;
		currTargetLocation = target.position;
	}

	private void ChangeTarget(Vector3 targetPosition)
	{
		currTarget = null;
		currTargetLocation = targetPosition;
	}

	/// <summary>
	/// Each call sets the agent's destination and starts a coroutine that ends the move on arrival.
	/// </summary>
	private void Move(bool isRunning = false, bool fullStopAtDestination = false)
	{
		// Does nothing without a destination or during a break, so new orders are ignored while
		// isTakingBreak is set.
		if (currTargetLocation == null) { return; }
		if (isTakingBreak) { return; }

		// enable moving anyway
		isGoingToDestination = true;

		agent.isStopped = false;

		agent.SetDestination((Vector3)currTargetLocation);
		isMoving = true;
		this.isRunning = isRunning;
		currMoveSpeed = isRunning ? runSpeed : walkSpeed;

		// Only one break-on-arrival coroutine is kept: the previous one is stopped before another
		// starts.
		if (!fullStopAtDestination)
		{
			if (C_TakeBreakOnArrival != null)
			{ StopCoroutine(C_TakeBreakOnArrival); }

			C_TakeBreakOnArrival = StartCoroutine(I_TakeBreakOnArrival());
		}
		else
		{
			StartCoroutine(I_StopOnArrival());
		}
	}


	/// <summary>
	/// Uses straight-line distance, not path length, under 1 unit; with no target
	/// GetRemainingDistance is 0, so this is true.
	/// </summary>
	bool IsAtDestination()
	{
		if (GetRemainingDistance() < 1f)
		{ return true; }
		else
		{ return false; }
	}



	protected void GoToTarget(Transform target)
	{
		ChangeTarget(target);
		Move();
	}



	/// <summary>
	/// With takeBreak true the agent pauses two seconds on arrival; with false it stops there.
	/// </summary>
	protected void GoToPoint(Vector3 point, bool takeBreak = true)
	{
		ChangeTarget(point);
		Move(false, !takeBreak);
	}


	/// <summary>
	/// Cancels a running return trip so the chase takes over.
	/// </summary>
	protected void GoToPlayer()
	{
		ChangeTarget(GameManager.PlayerPosition);
		Move(false, fullStopAtDestination: true);

		if (C_ResumePreviousActivity != null)
		{ StopCoroutine(C_ResumePreviousActivity); }
	}

	protected void FollowPlayer()
	{

	}

	protected void ReturnToLastPoint(bool takeBreak = false)
	{
		GoToPoint(previousLocation, takeBreak);
	}


	/// <summary>
	/// Restarts the return coroutine so that only one return trip runs.
	/// </summary>
	protected void ResumePreviousActivity()
	{

		if (C_ResumePreviousActivity != null)
		{ StopCoroutine(C_ResumePreviousActivity); }

		C_ResumePreviousActivity = StartCoroutine(I_ResumePreviousActivity());
	}

	protected void ResumePatrol()
	{
		StartCoroutine(I_PatrolPoints());
	}

	/// <summary>
	/// Clearing isGoingToDestination releases the patrol loop. isStopped is set after
	/// ResetMovementStatus because that method un-stops the agent.
	/// </summary>
	protected void StopOnPoint()
	{
		isGoingToDestination = false;
		ResetMovementStatus();
		agent.isStopped = true;
	}






	/// <summary>
	/// Picks a random point within walkRadius of the agent and snaps it to the nearest NavMesh
	/// position found within walkRadius.
	/// </summary>
	private Vector3 GetRandomPoint()
	{
		NavMeshHit hit;

		NavMesh.SamplePosition(
			UnityEngine.Random.insideUnitSphere * walkRadius + transform.position,
			out hit,
			walkRadius,
			1
		);

		return hit.position;
	}

	private void ResetMovementStatus()
	{
		// Zeroing velocity halts the agent at once instead of letting it slide to a stop.
		agent.velocity = Vector3.zero;
		agent.isStopped = false;

		isMoving = false;
		isRunning = false;
		currMoveSpeed = 0f;

		currTarget = null;
		currTargetLocation = null;

		isTakingBreak = false;

		isReturning = false;
	}



	protected enum Direction
	{
		Forward, Backward
	}

	/// <summary>
	/// Wraps at both ends: with 3 waypoints, going forward goes from 2 to 0, and going backward
	/// goes from 0 to 2.
	/// </summary>
	private void RotateWaypointIndex()
	{
		RecordCurrentWaypointIndex();


		if (currDirection == Direction.Forward)
		{
			// if reached end of waypoints, go back to start
			if (waypointIndex + 1 > waypoints.Count - 1)
			{
				waypointIndex = 0;
			}
			else
			{
				waypointIndex += 1;
			}
		}
		else
		{
			// if reached start of waypoints, restart back reading
			if (waypointIndex - 1 < 0)
			{
				waypointIndex = waypoints.Count - 1;
			}
			else
			{
				waypointIndex -= 1;
			}
		}
	}

	private void SetDirection(Direction direction)
	{
		currDirection = direction;
	}






	private float GetRemainingDistance()
	{
		if (currTargetLocation != null)
		{
			return Vector3.Distance((Vector3)currTargetLocation, transform.position);
		}
		else
		{
			return 0;
		}
	}



	private void RecordCurrentLocation()
	{
		previousLocation = transform.position;
	}

	private void RecordCurrentWaypointIndex()
	{
		previousWaypointIndex = waypointIndex;
	}

	private void BeginLosingInterest()
	{
		if (C_LostInterest != null)
		{ StopCoroutine(C_LostInterest); }

		C_LostInterest = StartCoroutine(I_LoseInterest());
	}


	/// <summary>
	/// While isTakingBreak is true, Move refuses new orders; the patrol loop waits on this flag
	/// before moving again.
	/// </summary>
	private IEnumerator I_TakeBreak(float breakDuration)
	{
		StopOnPoint();

		isTakingBreak = true;
		yield return new WaitForSeconds(breakDuration);
		isTakingBreak = false;

		agent.isStopped = false;
	}



	/// <summary>
	/// Waits for arrival, records it as the return point, then pauses for two seconds.
	/// </summary>
	private IEnumerator I_TakeBreakOnArrival()
	{
		yield return new WaitUntil(() => IsAtDestination());

		RecordCurrentLocation();
		StartCoroutine(I_TakeBreak(2f));
	}

	private IEnumerator I_StopOnArrival()
	{
		yield return new WaitUntil(() => IsAtDestination());

		RecordCurrentLocation();
		StopOnPoint();
	}

	/// <summary>
	/// Each pass sends the agent to the next waypoint, then waits for the arrival stop and for the
	/// break to end.
	/// </summary>
	private IEnumerator I_PatrolPoints()
	{
		while (true)
		{
			PatrolPoints();

			yield return new WaitUntil(() => isGoingToDestination == false);
			yield return new WaitUntil(() => isTakingBreak == false);
		}
	}

	private IEnumerator I_PatrolRandomPoints()
	{
		while (true)
		{
			PatrolRandom();

			yield return new WaitUntil(() => isGoingToDestination == false);
			yield return new WaitUntil(() => isTakingBreak == false);
		}
	}

	/// <summary>
	/// The handle is cleared before resuming so that UpdateEyes can start a fresh timer the next
	/// time sight is lost.
	/// </summary>
	private IEnumerator I_LoseInterest(float pauseDuration = 3.0f)
	{
		yield return new WaitForSeconds(pauseDuration);
		C_LostInterest = null;

		ResumePreviousActivity();
		isAlerted = false;

		yield return null;
	}

	/// <summary>
	/// Walks back to previousLocation without a break and clears isReturning on arrival.
	/// </summary>
	private IEnumerator I_ResumePreviousActivity()
	{
		Debug.Log("go");
		ReturnToLastPoint();
		yield return new WaitUntil(() => IsAtDestination());
		Debug.Log("done");
		isReturning = false;

		yield return null;
	}







	[ContextMenu("Toggle Debug Mode")]
	private void ToggleDebugMode()
	{ debugMode = !debugMode; }





	/// <summary>
	/// Marks the current destination with a sphere half a unit above it, in the Scene view only.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		if (debugMode == false) { return; }

		if (currTargetLocation != null)
		{
			Gizmos.color = Color.red;
			if (currTargetLocation != null)
			{
				Vector3 pos = (Vector3)currTargetLocation;
				pos.y += 0.5f;
				Gizmos.DrawWireSphere(pos, 0.5f);
			}
		}
	}



	/// <summary>
	/// Draws rays from the eyes at plus and minus angleDeg about the up axis, and an outline
	/// through the half-angle and forward points at rangeOfVision, all flattened to eye height.
	/// </summary>
	private void DrawConeOfVision()
	{
		float halfFov = angleDeg / 2.0f;
		Vector3 sideLine = eyes.forward * rangeOfVision;
		Vector3 p1 = Quaternion.AngleAxis(0, Vector3.up) * sideLine + eyes.position;
		Vector3 p2 = Quaternion.AngleAxis(angleDeg, Vector3.up) * sideLine + eyes.position;
		Vector3 p3 = Quaternion.AngleAxis(-angleDeg, Vector3.up) * sideLine + eyes.position;
		Vector3 p4 = Quaternion.AngleAxis(halfFov, Vector3.up) * sideLine + eyes.position;
		Vector3 p5 = Quaternion.AngleAxis(-halfFov, Vector3.up) * sideLine + eyes.position;

		p1.y = eyes.position.y;
		p2.y = eyes.position.y;
		p3.y = eyes.position.y;
		p4.y = eyes.position.y;
		p5.y = eyes.position.y;

		Debug.DrawLine(eyes.position, p2, Color.blue);
		Debug.DrawLine(eyes.position, p3, Color.blue);

		Debug.DrawLine(p3, p5, Color.blue);
		Debug.DrawLine(p5, p1, Color.blue);
		Debug.DrawLine(p1, p4, Color.blue);
		Debug.DrawLine(p4, p2, Color.blue);
	}









	/// <summary>
	/// Each debug command stops every coroutine on this component, including patrol and
	/// lose-interest timers, then un-stops the agent before issuing the new order.
	/// </summary>
	public void Debug_GoToPlayer()
	{
		Debug_Stop();
		agent.isStopped = false;
		GoToPlayer();
	}

	public void Debug_ReturnToPatrolling()
	{
		Debug_Stop();
		agent.isStopped = false;
		StartCoroutine(I_PatrolPoints());
	}

	public void Debug_Stop()
	{
		StopAllCoroutines();
		StopOnPoint();
	}





	/// <summary>
	/// Flips the patrol direction, then restarts the patrol loop from the current index.
	/// </summary>
	public void Debug_ReverseDirection()
	{
		if (currDirection == Direction.Forward)
		{ SetDirection(Direction.Backward); }
		else
		{ SetDirection(Direction.Forward); }

		Debug_Stop();
		agent.isStopped = false;
		StartCoroutine(I_PatrolPoints());
	}




	public void Debug_GoToPreviousTarget()
	{
		Debug_Stop();
		agent.isStopped = false;

		ReturnToLastPoint(false);
	}




	public void Debug_PatrolRandom()
	{
		Debug_Stop();
		agent.isStopped = false;

		StartCoroutine(I_PatrolRandomPoints());
	}
}
