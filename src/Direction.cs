public static class Direction
{
	public enum Horizontal
	{
		Left,
		Right
	}

	public enum Planar
	{
		Left,
		Right,
		Up,
		Down
	}

	/// <summary>
	/// Planar's values, which cast to Planar, and Center
	/// </summary>
	public enum PlanarCenter
	{
		Left = Planar.Left,
		Right = Planar.Right,
		Up = Planar.Up,
		Down = Planar.Down,
		Center
	}
}
