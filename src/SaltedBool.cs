using System;
using UnityEngine;

/// <summary>
/// A bool kept apart from its salt, so that it can't be found in memory by its value
/// </summary>
[Serializable]
public struct SaltedBool
{
	[SerializeField]
	private int salt;
	[SerializeField]
	private int saltedValue;

	public SaltedBool(bool value, int salt)
	{
		this.salt = salt;
		saltedValue = (value ? 1 : 0) + salt;
	}

	public bool Value
	{
		get { return saltedValue - salt != 0; }
		set { saltedValue = (value ? 1 : 0) + salt; }
	}

	public static implicit operator bool(SaltedBool saltedBool)
	{
		return saltedBool.Value;
	}
}
