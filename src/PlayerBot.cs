/*
 * Drives PlayerMovement by itself, alternating left and right jump starts at most once per
 * jumpInterval. It jumps only while the game is Prepared or Running and the player is nearly still
 * vertically.
 */
using UnityEngine;

/// <summary>
/// Plays by itself: jumps left and right in turn whenever the player stands
/// </summary>
public class PlayerBot : MonoBehaviour
{
	public PlayerMovement playerMovement;

	public float jumpInterval = 0.6f;

	private bool active;
	private float nextJumpTime;
	private Direction.Horizontal direction = Direction.Horizontal.Right;

	public bool Active
	{
		set
		{
			active = value;
			// Setting it either way delays the next jump by a full interval.
			nextJumpTime = Time.time + jumpInterval;
		}
	}

	private void Update()
	{
		if (!active || Time.time < nextJumpTime)
		{
			return;
		}

		if (Game.State != GameState.Prepared && Game.State != GameState.Running)
		{
			return;
		}

		// A vertical speed above 0.01 means the player is still in the air, so the bot waits.
		if (Mathf.Abs(Game.Player.Rigidbody2D.velocity.y) > 0.01f)
		{
			return;
		}

		playerMovement.PlayerActionHandler(direction == Direction.Horizontal.Left ? PlayerActionType.JumpLeftStart : PlayerActionType.JumpRightStart);

		// Each jump flips the side used for the next one.
		direction = direction == Direction.Horizontal.Left ? Direction.Horizontal.Right : Direction.Horizontal.Left;
		nextJumpTime = Time.time + jumpInterval;
	}
}
