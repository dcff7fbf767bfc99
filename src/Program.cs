/*
 * Runs the game from standard input: Main registers the scenes, starts the loading scene and lets
 * two seconds pass, then hands each line to Execute until input ends or the game asks to quit.
 * Commands become button presses held for a span of engine time, taps that invoke a Button's
 * onClick, pointer events on the Swiper, or waits. Screen prints what is on view, naming shared
 * buttons in the PARENT/NAME form that Tap accepts. Before exit, Settle runs a few more frames and
 * the player prefs are saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads the first one, runs frames and reads one command a line,
/// the stand-in for the phone's screen and keys
/// </summary>
public static class Program
{
	/// <summary>
	/// The length of a plain left or right tap: at a 1/60 s frame, 9 frames hold for 0.15 s.
	/// </summary>
	private const int TAP_FRAMES = 9;

	public static void Main(string[] args)
	{
		BuildSettings.Register();
		Engine.Start(LoadingScene.NAME);
		Wait(2f);

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Execute(line);
		}

		Settle();
		PlayerPrefs.Save();
	}

	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}

		switch (words[0])
		{
			case "tap" when words.Length > 1:
				// Everything after "tap " is the name, so names with spaces work.
				Tap(line.Trim().Substring(4).Trim());
				break;
			case "left":
			case "right":
				Jump(words[0], TAP_FRAMES * Engine.FrameTime);
				break;
			case "hold" when words.Length == 3:
				Jump(words[1], Seconds(words[2]));
				break;
			case "back":
				Press("Cancel", Engine.FrameTime);
				break;
			case "swipe" when words.Length == 2:
				Swipe(words[1]);
				break;
			case "wait" when words.Length == 2:
				Wait(Seconds(words[1]));
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "quit":
				Application.Quit();
				break;
			// Also reached by tap, hold, swipe or wait with the wrong word count, since their
			// guards fail.
			default:
				Console.WriteLine("Commands: tap NAME, left, right, hold left|right SECONDS, back, swipe left|right, wait SECONDS, screen, quit");
				break;
		}
	}

	private static float Seconds(string text)
	{
		// Unparsable text waits zero seconds; the invariant culture reads "0.5" the same way on
		// any locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ? seconds : 0f;
	}

	public static void Wait(float seconds)
	{
		Engine.RunSeconds(seconds);
	}

	/// <summary>
	/// A tap on the active, interactable button of that name, or PARENT/NAME
	/// </summary>
	public static bool Tap(string name)
	{
		string[] path = name.Split('/');
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
		{
			if (button.name != path[path.Length - 1] || !button.interactable)
			{
				continue;
			}
			// Only path[0] and the last part are checked, against the button's direct parent and
			// its own name.
			if (path.Length > 1 && (button.transform.parent == null || button.transform.parent.name != path[0]))
			{
				continue;
			}

			try
			{
				button.onClick.Invoke();
			}
			catch (Exception e)
			{
				// A throwing handler is logged, and the tap still counts as done.
				Debug.LogException(e);
			}
			Engine.Frame();
			return true;
		}

		Console.WriteLine("No button " + name);
		return false;
	}

	/// <summary>
	/// A tap on that half of the screen, held for the given time
	/// </summary>
	public static void Jump(string side, float seconds)
	{
		// Any side other than "left" presses JumpRight.
		Press(side == "left" ? "JumpLeft" : "JumpRight", seconds);
	}

	private static void Press(string button, float seconds)
	{
		Input.Press(button);
		Engine.RunSeconds(seconds);
		Input.Release(button);
		Engine.Frame();
	}

	public static void Swipe(string side)
	{
		Swiper swiper = UnityEngine.Object.FindObjectOfType<Swiper>();
		if (swiper == null)
		{
			Console.WriteLine("No swiper");
			return;
		}

		EventTrigger trigger = swiper.GetComponent<EventTrigger>();
		var center = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		trigger.OnPointerDown(new PointerEventData(null) { position = center });
		Engine.Frame();
		// The release lands 400 pixels from where the press started.
		trigger.OnPointerUp(new PointerEventData(null) { position = center + new Vector2(side == "left" ? -400 : 400, 0) });
		Engine.Frame();
	}

	/// <summary>
	/// The loaded scenes, every active text and every active button
	/// </summary>
	public static string Screen()
	{
		var text = new StringBuilder();
		var scenes = new List<string>();
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			scenes.Add(SceneManager.GetSceneAt(i).name);
		}
		text.AppendLine("Scenes: " + string.Join(", ", scenes));

		foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			text.AppendLine("Text " + label.name + ": " + label.text.Replace("\n", " / "));
		}

		Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>();
		foreach (Button button in buttons)
		{
			// Buttons with duplicate names get the parent's name in front, matching the form Tap
			// accepts.
			bool shared = Array.FindAll(buttons, b => b.name == button.name).Length > 1;
			ToggleImageButton toggle = button.GetComponent<ToggleImageButton>();
			text.AppendLine("Button " + (shared ? button.transform.parent.name + "/" : "") + button.name + (button.interactable ? "" : " (not interactable)")
				+ (toggle != null && !toggle.On ? " (off)" : ""));
		}

		return text.ToString();
	}

	/// <summary>
	/// A few frames, with time for the profile's save thread to finish before the program ends
	/// </summary>
	private static void Settle()
	{
		// Ten frames 20 ms apart, about 200 ms in all.
		for (int i = 0; i < 10; i++)
		{
			Thread.Sleep(20);
			Engine.Frame();
		}
	}
}
