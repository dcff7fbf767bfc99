/*
 * Turns jump actions into Rigidbody2D launches from rock or ice under a probe point. A press jumps
 * at once after the action cooldown, is stored after the input cooldown, and LateUpdate fires a
 * stored jump once the action cooldown ends. Each jump resets both cooldowns, tells the surface
 * and the PlayerBase, and sets the gravity multiplier FixedUpdate applies while rising; an early
 * release switches it to the short-jump value.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMovement: MonoBehaviour
{
	public float delay = 0.1f;
	public LayerMask rockLayer;
	public LayerMask iceLayer;
	public Vector2 jumpPosition;
	public float jumpPositionRadius = 0.1f;
	
	public Vector2 jumpVelocity;
	public float fallGravityMultiplier = 1.5f;
	public float shortJumpGravityMultiplier = 1.5f;
	public float longJumpGravityMultiplier = 1.0f;
	public float longJumpDelay = 0.1f;
	
	public float nextInputDelay;


	private Rigidbody2D rb2D;

	public Vector3 LastJumpPosition{ get; private set; }
		
	private float longJumpTime;
	private float nextActionTime;
	private float nextInputTime;
	private float baseGravityScale;
	private float jumpGravityMultiplier;
	public bool Active{ get; set; }

	private PlayerBase player;

	private bool nextJumpPresent;
	private Direction.Horizontal nextJumpDirection;
	private bool nextJumpEnded;

	private Collider2D[] tempCollider2Ds;
	
	
	/*
	 * Initializations
	*/
	
	private void Awake()
	{
		player = GetComponent<PlayerBase>();
	}
	
	private void Start()
	{
		tempCollider2Ds = new Collider2D[10];

		// Needs a PlayerBase on this object, found in Awake; base gravity is read once so later
		// multipliers never compound.
		rb2D = player.Rigidbody2D;
		baseGravityScale = rb2D.gravityScale;
		jumpGravityMultiplier = longJumpGravityMultiplier;
	}


	/*
	 * Global events ("public" gameplay events)
	*/
	
	public void Reset()
	{
		// Keeps the recorded jump position at y = -100 until the next successful jump.
		LastJumpPosition = new Vector3(0, -100, 0);
	}


	/*
	 * Updates
	*/
	
	private void LateUpdate()
	{
		if (!nextJumpPresent)
		{
			return;
		}
		
		// This check does not consult Active; a release recorded while waiting makes the buffered
		// jump short.
		if (Time.time >= nextActionTime)
		{
			nextJumpPresent = false;
			this.Jump(nextJumpDirection, nextJumpEnded);
		}
	}
	
	
	private void FixedUpdate()
	{
		if (!Active)
		{
			return;
		}

		// For example, a base scale of 2 with the default 1.5 gives 3 while falling.
		rb2D.gravityScale = rb2D.velocity.y < 0 ? baseGravityScale * fallGravityMultiplier : baseGravityScale * jumpGravityMultiplier;
	}
	

	/*
	 * Handlers
	*/
	
	public void PlayerActionHandler(PlayerActionType playerActionType)
	{
		if (!Active)
		{
			return;
		}
		
		// Release is handled before the cooldown checks so it can shorten a jump in flight;
		// JumpEnd matches no case below.
		if (playerActionType == PlayerActionType.JumpEnd)
		{
			this.EndJump();
		}
		
		if (Time.time >= nextActionTime)
		{
			switch (playerActionType)
			{
				case PlayerActionType.JumpLeftStart:
					Jump(Direction.Horizontal.Left);
					break;
				
				case PlayerActionType.JumpRightStart:
					Jump(Direction.Horizontal.Right);
					break;
			}
		}
		
		else if (Time.time >= nextInputTime)
		{
			switch (playerActionType)
			{
				case PlayerActionType.JumpLeftStart:
					RegisterNextJump(Direction.Horizontal.Left);
					break;
				
				case PlayerActionType.JumpRightStart:
					RegisterNextJump(Direction.Horizontal.Right);
					break;
			}
		}
	}
	
	/*
	 * Methods
	*/
	
	
	private void Jump(Direction.Horizontal direction, bool shortJump = false)
	{
		nextJumpPresent = false;
		
		Vector2 velocity = jumpVelocity;
		Vector2 position = (Vector2) transform.position + jumpPosition;
		Surface.Type jumpedSurfaceType;
		
		velocity = DirectVelocity(direction, velocity);
		
		// Ice is probed first, so it wins when both layers overlap; an ice jump keeps 60% of the
		// speed.
		Collider2D iceSurfaceCollider = GetIce(position);
		if (iceSurfaceCollider != null)
		{
			jumpedSurfaceType = Surface.Type.Ice;
			velocity = velocity * 0.6f;

			InformSurface(iceSurfaceCollider.gameObject, position, velocity);
		}
		
		else
		{
			Collider2D rockSurfaceCollider = GetRock(position);
			if (rockSurfaceCollider != null)
			{
				jumpedSurfaceType = Surface.Type.Rock;
				
				InformSurface(rockSurfaceCollider.gameObject, position, velocity);
			}
			
			else
			{
				// Nothing under the probe point means no jump, and the timers stay unchanged.
				return;
			}
		}
		
		player.Jump(direction, position, jumpedSurfaceType);
		
		rb2D.velocity = velocity;
		// A buffered jump whose button was already released starts with short-jump gravity.
		jumpGravityMultiplier = shortJump ? shortJumpGravityMultiplier : longJumpGravityMultiplier;
		LastJumpPosition = transform.position;
		
		Game.Round.Jump();
		
		UpdateTimers();
	}

	public void DeactivateInput(float duration)
	{
		this.nextActionTime = Time.time + duration;
		// Input buffering opens immediately, while actions wait for the given duration.
		this.nextInputTime = Time.time;
		this.longJumpTime = Time.time + longJumpDelay;
	}
	
	
	private void UpdateTimers()
	{
		this.nextActionTime = Time.time + delay;
		this.nextInputTime =  Time.time + nextInputDelay;
		this.longJumpTime = Time.time + longJumpDelay;
	}
	
	private void RegisterNextJump(Direction.Horizontal direction)
	{
		nextJumpPresent = true;
		nextJumpEnded = false;
		nextJumpDirection = direction;
	}

	private void EndJump()
	{
		nextJumpEnded = true;

		// Only a release within longJumpDelay of the last jump or deactivation cuts the arc short.
		if (Time.time <= longJumpTime)
		{
			jumpGravityMultiplier = shortJumpGravityMultiplier;
		}
	}	
	
	
	private void InformSurface(GameObject jumpedSurface,  Vector2 jumpPosition, Vector2 jumpVelocity)
	{
		IJumpable jumpable = jumpedSurface.GetComponent<IJumpable>();
		if (jumpable != null)
		{
			jumpable.OnJumped(gameObject, jumpPosition, jumpVelocity);
		}
	}
	
	
	private Vector2 DirectVelocity(Direction.Horizontal direction, Vector2 velocity)
	{
		switch (direction)
		{
			case Direction.Horizontal.Left:
				// Left jumps pass through ReflectX; other directions keep jumpVelocity as set.
				return velocity.ReflectX();
			
			default:
				return velocity;
		}
	}
	
	
	private Collider2D GetRock(Vector2 position)
	{
		// Both probes share one buffer, and only its first hit is returned.
		if (Physics2D.OverlapCircleNonAlloc(position, jumpPositionRadius, tempCollider2Ds, rockLayer) > 0)
		{
			return tempCollider2Ds[0];
		}
		return null;
	}
	
	
	private Collider2D GetIce(Vector2 position)
	{
		if (Physics2D.OverlapCircleNonAlloc(position, jumpPositionRadius, tempCollider2Ds, iceLayer) > 0)
		{
			return tempCollider2Ds[0];
		}
		return null;
	}
	
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position + (Vector3) jumpPosition, jumpPositionRadius);
	}
	
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position + (Vector3) jumpPosition, 0.05f);
	}
}
