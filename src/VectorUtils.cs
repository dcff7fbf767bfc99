using UnityEngine;

public static class VectorUtils
{
	public static Vector2 SetX(this Vector2 vector, float x)
	{
		return new Vector2(x, vector.y);
	}

	public static Vector2 SetY(this Vector2 vector, float y)
	{
		return new Vector2(vector.x, y);
	}

	public static Vector2 AddX(this Vector2 vector, float x)
	{
		return new Vector2(vector.x + x, vector.y);
	}

	public static Vector2 AddY(this Vector2 vector, float y)
	{
		return new Vector2(vector.x, vector.y + y);
	}

	public static Vector3 SetX(this Vector3 vector, float x)
	{
		return new Vector3(x, vector.y, vector.z);
	}

	public static Vector3 SetY(this Vector3 vector, float y)
	{
		return new Vector3(vector.x, y, vector.z);
	}

	public static Vector3 AddY(this Vector3 vector, float y)
	{
		return new Vector3(vector.x, vector.y + y, vector.z);
	}

	public static Vector2 ReflectX(this Vector2 vector)
	{
		return new Vector2(-vector.x, vector.y);
	}

	/// <summary>
	/// The side a vector points to most; Center for a zero vector
	/// </summary>
	public static Direction.PlanarCenter GetDirection2D(Vector2 vector)
	{
		// Vectors this short count as zero, so a tiny nudge still gives Center.
		if (vector.sqrMagnitude < Mathf.Epsilon)
		{
			return Direction.PlanarCenter.Center;
		}

		// A tie goes to the horizontal side: (1, 1) gives Right, (-2, 2) gives Left.
		if (Mathf.Abs(vector.x) >= Mathf.Abs(vector.y))
		{
			return vector.x < 0 ? Direction.PlanarCenter.Left : Direction.PlanarCenter.Right;
		}

		return vector.y < 0 ? Direction.PlanarCenter.Down : Direction.PlanarCenter.Up;
	}

	/// <summary>
	/// A point given by its distance from the axis, its angle round it (radians) and its height
	/// </summary>
	public static Vector3 CylindricalCoordinate(float distance, float angle, float z)
	{
		// Example: distance 2, angle π/2, z 5 gives about (0, 2, 5); the angle is measured from
		// the x axis.
		return new Vector3(distance * Mathf.Cos(angle), distance * Mathf.Sin(angle), z);
	}
}
