// Stand-in for the phone's screen and keys: Input's buttons ("JumpLeft", "JumpRight", "Cancel"), the mouse and
// touches, set for a frame by the start's typed commands (Press, Release, Touch); Screen; Camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static readonly HashSet<string> held = new HashSet<string>();
		private static readonly HashSet<string> down = new HashSet<string>();
		private static readonly HashSet<string> up = new HashSet<string>();
		private static readonly List<Touch> touches = new List<Touch>();
		private static bool mouseHeld, mouseDown, mouseUp;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Count; } }

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			touches.Clear();
			mouseHeld = mouseDown = mouseUp = false;
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			mouseDown = mouseUp = false;
			touches.Clear();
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

		/// <summary>The mouse's left button goes down (or up) at a screen position for the next frame.</summary>
		public static void Mouse(Vector2 position, bool pressed)
		{
			mousePosition = position;
			if (pressed && !mouseHeld) mouseDown = true;
			if (!pressed && mouseHeld) mouseUp = true;
			mouseHeld = pressed;
		}

		/// <summary>A touch in the next frame.</summary>
		public static void AddTouch(Vector2 position, TouchPhase phase)
		{
			touches.Add(new Touch { fingerId = 0, position = position, phase = phase });
		}

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public Color backgroundColor = Color.black;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			float height = orthographicSize * 2, width = height * aspect;
			return transform.position + new Vector3((viewport.x - 0.5f) * width, (viewport.y - 0.5f) * height, viewport.z);
		}
	}
}
