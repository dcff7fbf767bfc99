/*
 * Something told who jumped off it, from where and how fast.
 */
using UnityEngine;

public interface IJumpable
{
	void OnJumped(GameObject jumper, Vector2 jumpPosition, Vector2 jumpVelocity);
}
