// Stand-in for the phone's screen and keys: Input's buttons ("JumpLeft", "JumpRight", "Cancel"), set by the
// start's typed commands (Press, Release); the typed commands touch the screen through those buttons, so the
// mouse and touches stay idle. Screen; Camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static readonly HashSet<string> held = new HashSet<string>();
		private static readonly HashSet<string> down = new HashSet<string>();
		private static readonly HashSet<string> up = new HashSet<string>();

		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		/// <summary>A button goes down for the next frame, and stays held until Release.</summary>
		public static void Press(string button)
		{
			if (held.Add(button)) down.Add(button);
		}

		public static void Release(string button)
		{
			if (held.Remove(button)) up.Add(button);
		}

		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Touch GetTouch(int index) { throw new System.ArgumentOutOfRangeException(nameof(index)); }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}
}
