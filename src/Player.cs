/*
 * The player's body. It resets on PrepareGame, follows the game state to switch PlayerMovement on,
 * records the round's best height, and detects landings to post PlayerOnTheFloor. Jump is called
 * on each jump to start the round, leave a JumpIndicator and fire an armed power jump.
 * ShowRevivePosition and Revive pair up around a revive: the marker first stays behind at the last
 * jump spot, then the body returns there.
 */
using Prime31.MessageKit;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D)), RequireComponent(typeof(PlayerMovement))]
public class Player : PlayerBase
{
	[SerializeField]
	private GameObject revivePositionMarker;

	private Rigidbody2D rb2D;
	private Vector3 startPosition;
	private bool onTheFloor;
	/// <summary>
	/// Overlap buffer for IsStanding, reused so that each physics step allocates nothing; only
	/// whether any hit exists matters.
	/// </summary>
	private Collider2D[] tempCollider2Ds = new Collider2D[4];

	public override Rigidbody2D Rigidbody2D
	{
		get { return rb2D; }
	}

	public PlayerMovement Movement { get; private set; }
	public StarMagnet Magnet { get; private set; }
	public JumpPowerUp JumpPowerUp { get; private set; }

	private void Awake()
	{
		Game.Player = this;

		rb2D = GetComponent<Rigidbody2D>();
		Movement = GetComponent<PlayerMovement>();
		Magnet = GetComponentInChildren<StarMagnet>();
		JumpPowerUp = GetComponent<JumpPowerUp>();
		startPosition = transform.position;

		// Applies the current state at once, since the observer only hears later changes.
		GameStateChangedHandler(Game.State);

		MessageKit.addObserver(MessageType.PrepareGame, PrepareGameHandler);
		MessageKit<GameState>.addObserver(MessageType.GameStateChanged, GameStateChangedHandler);
		MessageKit<PlayerActionType>.addObserver(MessageType.PlayerAction, Movement.PlayerActionHandler);
	}

	private void OnDestroy()
	{
		MessageKit.removeObserver(MessageType.PrepareGame, PrepareGameHandler);
		MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, GameStateChangedHandler);
		MessageKit<PlayerActionType>.removeObserver(MessageType.PlayerAction, Movement.PlayerActionHandler);
	}

	private void PrepareGameHandler()
	{
		gameObject.SetActive(true);
		transform.position = startPosition;
		rb2D.velocity = Vector2.zero;
		onTheFloor = false;

		Movement.Reset();
		Magnet.Active = false;
		JumpPowerUp.Active = false;
		revivePositionMarker.SetActive(false);
	}

	private void GameStateChangedHandler(GameState gameState)
	{
		Movement.Active = gameState == GameState.Prepared || gameState == GameState.Running;
	}

	private void FixedUpdate()
	{
		if (Game.State == GameState.Running)
		{
			// The climb from the start plus the positioner's MovedAmount, kept as a maximum so
			// falling never lowers it.
			Game.Round.Height = Mathf.Max(Game.Round.Height, transform.position.y - startPosition.y + Game.Level.Positioner.MovedAmount);
		}

		// Checked only while falling or still, and once per landing: onTheFloor stays true until
		// Jump, Revive or a reset clears it.
		if (!onTheFloor && Movement.Active && rb2D.velocity.y <= 0 && IsStanding())
		{
			onTheFloor = true;
			MessageKit.post(MessageType.PlayerOnTheFloor);
			Game.Level.AllowLevelActivation();
		}
	}

	private bool IsStanding()
	{
		// Tests a circle at the jumpPosition offset from the body against the rock and ice layers.
		Vector2 position = (Vector2)transform.position + Movement.jumpPosition;
		return Physics2D.OverlapCircleNonAlloc(position, Movement.jumpPositionRadius, tempCollider2Ds, Movement.rockLayer | Movement.iceLayer) > 0;
	}

	public override void Jump(Direction.Horizontal direction, Vector2 position, Surface.Type surfaceType)
	{
		if (Game.State == GameState.Prepared)
		{
			// The first jump from Prepared starts the round.
			Game.Controller.StartGame();
		}

		JumpIndicator indicator = Game.Factory.JumpIndicatorPool.Obtain();
		indicator.Show(position, surfaceType == Surface.Type.Ice ? Game.Colors.JumpIndicatorIce : Game.Colors.JumpIndicatorRock);

		onTheFloor = false;
		MessageKit.post(MessageType.PlayerLeftTheFloor);

		if (JumpPowerUp.Active)
		{
			JumpPowerUp.Launch();
		}
	}

	public void PreparePowerJump()
	{
		JumpPowerUp.Active = true;
	}

	public void ShowRevivePosition()
	{
		// Detached so the marker stays at the jump spot while the player is hidden.
		revivePositionMarker.transform.SetParent(null);
		revivePositionMarker.transform.position = Movement.LastJumpPosition;
		revivePositionMarker.SetActive(true);
	}

	public void Revive()
	{
		revivePositionMarker.SetActive(false);
		revivePositionMarker.transform.SetParent(transform);

		gameObject.SetActive(true);
		transform.position = Movement.LastJumpPosition;
		rb2D.velocity = Vector2.zero;
		onTheFloor = false;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
