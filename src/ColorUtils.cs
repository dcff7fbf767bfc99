/*
 * Extension that returns a copy of a color with a new alpha.
 */
using UnityEngine;

public static class ColorUtils
{
	public static Color SetA(this Color color, float a)
	{
		return new Color(color.r, color.g, color.b, a);
	}
}
