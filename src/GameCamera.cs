/*
 * Moves the camera up with the player, never down, and kills a player who drops below its view.
 * Its position goes through the Rigidbody2D, and the PrepareGame and PlayerRevived messages reset
 * it to the start or to the revive height.
 */
using Prime31.MessageKit;
using UnityEngine;

[RequireComponent(typeof(Camera)), RequireComponent(typeof(Rigidbody2D))]
public class GameCamera : MonoBehaviour
{
	/// <summary>
	/// Half the width and half the height of the view, in world units
	/// </summary>
	public class CameraSize
	{
		private readonly Camera camera;

		public CameraSize(Camera camera)
		{
			this.camera = camera;
		}

		public float Width
		{
			// Width is half the view's width: at an aspect of 0.5625, a value of 4.5 gives an
			// orthographic size of 8.
			set { camera.orthographicSize = value / camera.aspect; }
		}

		public float Height
		{
			get { return camera.orthographicSize; }
		}
	}

	public float startWidth = 4.5f;
	public BackgroundSwitcher background;

	[SerializeField]
	private float playerOffset = 2f;

	[SerializeField]
	private float killMargin = 1f;

	private Camera cameraComponent;
	private Vector3 startPosition;

	public Rigidbody2D Rigidbody2D { get; private set; }
	public CameraSize Size { get; private set; }

	private void Awake()
	{
		Game.Camera = this;

		cameraComponent = GetComponent<Camera>();
		Rigidbody2D = GetComponent<Rigidbody2D>();
		Size = new CameraSize(cameraComponent);
		Size.Width = startWidth;
		startPosition = transform.position;

		MessageKit.addObserver(MessageType.PrepareGame, PrepareGameHandler);
		MessageKit.addObserver(MessageType.PlayerRevived, PlayerRevivedHandler);
	}

	private void OnDestroy()
	{
		MessageKit.removeObserver(MessageType.PrepareGame, PrepareGameHandler);
		MessageKit.removeObserver(MessageType.PlayerRevived, PlayerRevivedHandler);
	}

	private void PrepareGameHandler()
	{
		Rigidbody2D.position = startPosition;
	}

	private void PlayerRevivedHandler()
	{
		// Places the camera playerOffset above the last jump height, where Player.Revive puts the
		// body back.
		Rigidbody2D.position = Rigidbody2D.position.SetY(Game.Player.Movement.LastJumpPosition.y + playerOffset);
	}

	private void LateUpdate()
	{
		// Nothing follows while the player is missing or inactive.
		if (Game.Player == null || !Game.Player.gameObject.activeInHierarchy)
		{
			return;
		}

		if (Game.State != GameState.Running && Game.State != GameState.Prepared)
		{
			return;
		}

		float playerY = Game.Player.Rigidbody2D.position.y;

		// The camera stays at least playerOffset above the player and moves only when the player
		// climbs past that point.
		if (playerY + playerOffset > Rigidbody2D.position.y)
		{
			Rigidbody2D.position = Rigidbody2D.position.SetY(playerY + playerOffset);
		}

		// Only in Running: with the camera at y 10, Height 8 and killMargin 1, a player below y 1
		// is killed.
		if (Game.State == GameState.Running && playerY < Rigidbody2D.position.y - Size.Height - killMargin)
		{
			Game.Controller.KillPlayer();
		}
	}

	public Vector3 ScreenToViewportPoint(Vector3 position)
	{
		return cameraComponent.ScreenToViewportPoint(position);
	}
}
