/*
 * Moves the object endlessly from one random point to the next, each at a random distance and
 * angle from its starting local position. Each leg gets a random speed, delay and the chosen ease;
 * enabling starts the loop and disabling kills the running tween.
 */
using UnityEngine;
using DG.Tweening;


public class RandomOscillationMover: MonoBehaviour
{
	public Ease ease;

	public FloatRange distance = new FloatRange(0, 1);
	public FloatRange speed = new FloatRange(1, 2);
	public FloatRange delay = new FloatRange(0, 1);

	private Vector3 startPosition;

	private Tweener tween;


	private void Awake()
	{
		// Captured once, so every destination is measured from the original spot, not from where
		// the last leg ended.
		startPosition = transform.localPosition;
	}

	private void OnEnable()
	{
		MoveToRandomPosition();
	}

	private void MoveToRandomPosition()
	{
		if (tween != null)
		{
			tween.Kill();
			tween = null;
		}

		var destination = startPosition + VectorUtils.CylindricalCoordinate(distance.GetRandom(), Random.Range(0, Mathf.PI * 2), 0);
		// Duration is the leg length over a random speed, so a 2-unit leg at speed 1.5 takes about
		// 1.33 seconds.
		var time = Vector3.Distance(destination, transform.localPosition) / speed.GetRandom();

		tween = transform.DOLocalMove(destination, time).SetDelay(delay.GetRandom()).SetEase(ease).OnComplete(MoveComplete);
	}

	private void MoveComplete()
	{
		if (tween != null)
		{
			tween.Kill();
			tween = null;
		}

		MoveToRandomPosition();
	}

	private void OnDisable()
	{
		if (tween != null)
		{
			tween.Kill();
			tween = null;
		}
	}
}
