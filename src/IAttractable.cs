/*
 * A body that is told when an attractor starts acting on it.
 */
using UnityEngine;

public interface IAttractable
{
	Rigidbody2D Rigidbody2D { get; }

	void AttractionStarted(GameObject attractor);
}
