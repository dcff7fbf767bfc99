/*
 * A serializable min and max pair; GetRandom picks a float between them, both ends included.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatRange
{
	public float min;
	public float max;

	public FloatRange(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public float GetRandom()
	{
		return UnityEngine.Random.Range(min, max);
	}
}
