using System;
using UnityEngine;

/// <summary>
/// A float kept apart from its salt, so that it can't be found in memory by its value
/// </summary>
[Serializable]
public struct SaltedFloat
{
	[SerializeField]
	private float salt;
	[SerializeField]
	private float saltedValue;

	public SaltedFloat(float value, float salt)
	{
		this.salt = salt;
		saltedValue = value + salt;
	}

	public float Value
	{
		get { return saltedValue - salt; }
		set { saltedValue = value + salt; }
	}

	public static implicit operator float(SaltedFloat saltedFloat)
	{
		return saltedFloat.Value;
	}
}
