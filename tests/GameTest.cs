using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with its own PlayerPrefs file, and fails on a logged exception
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Static, so BuildSettings are registered once per test process, not on every engine reset.
	/// </summary>
	private static bool registered;
	/// <summary>
	/// A fresh prefs file per test keeps one test's saved profile and settings out of the next.
	/// </summary>
	private readonly string prefs = Path.Combine(Path.GetTempPath(), "fernflower-tests", Guid.NewGuid() + ".json");

	protected GameTest()
	{
		// FilePath reads this variable on every access, so from here on PlayerPrefs use this
		// test's file.
		Environment.SetEnvironmentVariable(PlayerPrefs.FileVariable, prefs);
		Engine.Reset();
		if (!registered)
		{
			BuildSettings.Register();
			registered = true;
		}
	}

	public void Dispose()
	{
		if (File.Exists(prefs)) File.Delete(prefs);
		// Checked last, so a test that passes its asserts still fails on any exception the engine
		// logged.
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>The program's start: the loading screen, then the main menu.</summary>
	protected static void StartGame()
	{
		Engine.Start(LoadingScene.NAME);
		Program.Wait(2f);
	}

	/// <summary>A restart of the program: the same PlayerPrefs file, a fresh engine.</summary>
	protected static void Restart()
	{
		// With a condition that always holds, only the three closing frames run, about 150 ms.
		Settle(() => true);
		PlayerPrefs.Save();
		Engine.Reset();
		StartGame();
	}

	/// <summary>Runs frames, giving the profile's save thread real time, until the condition holds.</summary>
	protected static void Settle(Func<bool> condition)
	{
		// Up to 200 frames of 5 ms each; then three frames of 50 ms run even when the condition
		// already holds.
		for (int i = 0; i < 200 && !condition(); i++)
		{
			System.Threading.Thread.Sleep(5);
			Engine.Frame();
		}
		for (int i = 0; i < 3; i++)
		{
			System.Threading.Thread.Sleep(50);
			Engine.Frame();
		}
	}

	protected static void Tap(string name)
	{
		Assert.True(Program.Tap(name), "no button " + name);
	}

	protected static bool Loaded(string scene)
	{
		return Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).name == scene);
	}

	protected static string Text(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	protected static bool Logged(string text)
	{
		lock (Engine.Log) return Engine.Log.Any(line => line.Contains(text));
	}

	/// <summary>Straight into a round from the main menu, as a player who played the tutorial.</summary>
	protected static void StartRound(int character = 0)
	{
		StartGame();
		Game.Settings.ForceTutorial = false;
		Game.Profile.SetTutorialPlayed();
		Game.Settings.SelectedCharacter = character;
		Game.Navigation.NavigateToGame();
		Program.Wait(1f);
	}

	/// <summary>Jumps left and right in turn, each a tap, until the count or the round's end.</summary>
	protected static void Climb(int jumps, string first = "right")
	{
		string side = first;
		// Stops early once the round has ended or the player was killed.
		for (int i = 0; i < jumps && Game.State != GameState.Ended && Game.State != GameState.Killed; i++)
		{
			Program.Execute(side);
			Program.Wait(0.6f);
			side = side == "left" ? "right" : "left";
		}
	}

	/// <summary>Falls off: jumps outward, from the middle onto a side rock and from there into the air.</summary>
	protected static void Fall()
	{
		// At most two jumps, outward from the player's side (an x of 0 counts as right), then 2 s
		// for the fall to end.
		for (int i = 0; i < 2 && Game.State == GameState.Running; i++)
		{
			Program.Execute(Game.Player.transform.position.x >= 0 ? "right" : "left");
			Program.Wait(0.8f);
		}
		Program.Wait(2f);
	}
}
