using System;
using UnityEngine;

/// <summary>
/// An int kept apart from its salt, so that it can't be found in memory by its value
/// </summary>
[Serializable]
public struct SaltedInt
{
	[SerializeField]
	private int salt;
	[SerializeField]
	private int saltedValue;

	public SaltedInt(int value, int salt)
	{
		this.salt = salt;
		saltedValue = value + salt;
	}

	public int Value
	{
		get { return saltedValue - salt; }
		set { saltedValue = value + salt; }
	}

	public static implicit operator int(SaltedInt saltedInt)
	{
		return saltedInt.Value;
	}

	public static SaltedInt operator ++(SaltedInt saltedInt)
	{
		saltedInt.Value++;
		return saltedInt;
	}
}

namespace GP
{
}

namespace Assets
{
}
