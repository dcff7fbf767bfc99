using UnityEngine;

/// <summary>
/// What PlayerMovement moves: the body and the jump it reports
/// </summary>
public abstract class PlayerBase : MonoBehaviour
{
	public abstract Rigidbody2D Rigidbody2D { get; }

	public abstract void Jump(Direction.Horizontal direction, Vector2 position, Surface.Type surfaceType);
}
