/*
 * Base component for jumpable ground; its Type enum tags a jump as taken from rock or ice.
 */
using UnityEngine;

public class Surface: MonoBehaviour
{
	public enum Type
	{
		Rock,
		Ice
	}
}
