/*
 * Tests of a whole round driven by taps and held buttons. They cover preparation, climbing and the
 * height display, jump strength from taps, ice and rock corners, pick-ups, level loading, the end
 * score, day counting across cultures, restart, pause, and the way back to the main menu.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	[Fact]
	public void ARoundIsPreparedWithTheSelectedCharacterOnTheFirstLevels()
	{
		StartRound(character: 2);

		Assert.Equal(GameState.Prepared, Game.State);
		Assert.StartsWith("Tur", Game.Player.name);
		// A prepared round holds two levels: the start level and the one loaded after it.
		Assert.Equal(2, Game.Level.Levels.Count);
		Assert.Equal(LevelInfo.Type.Start, Game.Level.Levels[0].Info.type);
		Assert.True(Loaded(Game.Level.Levels[1].Info.name));
		Assert.Matches("(Waterfall|Night) Theme$", Text("Level"));
	}

	[Fact]
	public void JumpsClimbFromRockToRockAndTheHudShowsTheHeight()
	{
		StartRound();

		Climb(1);
		Assert.Equal(GameState.Running, Game.State);
		Climb(5, "left");

		Assert.Equal(GameState.Running, Game.State);
		// Six jumps, each of about one row, must give more than six rows less one.
		Assert.True(Game.Round.Height > 6 * LevelScene.ROW - 1, "height " + Game.Round.Height);
		Assert.Equal(6, Game.Round.NumJumps);
		Assert.Equal(Game.Round.HeightRounded.ToString(), Text("Height"));
	}

	/// <summary>
	/// Presses the button, releases it after the given number of frames, runs 60 frames and returns
	/// the highest rise above the starting y. With 1 frame, the button is down for the first frame
	/// only, because the release is checked before each frame.
	/// </summary>
	private static float Apex(string button, int frames)
	{
		float start = Game.Player.transform.position.y, apex = start;
		Input.Press(button);
		for (int i = 0; i < 60; i++)
		{
			if (i == frames) Input.Release(button);
			Engine.Frame();
			apex = Mathf.Max(apex, Game.Player.transform.position.y);
		}
		return apex - start;
	}

	[Fact]
	public void AShortTapJumpsLowerThanAHeldOne()
	{
		StartRound();

		float held = Apex("JumpRight", 20);
		float tapped = Apex("JumpLeft", 1);

		// The tapped jump must reach less than 70% of the held one; the message shows both
		// heights.
		Assert.True(tapped < held * 0.7f, "tapped " + tapped + ", held " + held);
	}

	[Fact]
	public void AShortTapOutwardReachesTheIceBesideASideRockAndTheJumpFromIceIsWeaker()
	{
		StartRound();
		// True when some ice right of centre sits 0.3 above the player's feet, within 0.1, which
		// means at the side rock's height.
		Func<bool> iceBeside = () => UnityEngine.Object.FindObjectsOfType<Ice>().Any(ice => ice.transform.position.x > 0
			&& Mathf.Abs(ice.transform.position.y - 0.3f - Game.Player.transform.position.y) < 0.1f);
		Climb(1);
		for (int i = 0; i < 60 && !iceBeside(); i++)
		{
			Climb(2, "left");
		}
		float side = Game.Player.transform.position.y;

		// A 0.03 s hold is a short tap that must land 0.6 higher, on the ice.
		Program.Execute("hold right 0.03");
		Program.Wait(1f);
		Assert.Equal(side + 0.6f, Game.Player.transform.position.y, 1);
		Program.Execute("left");

		Assert.Equal(Game.Colors.JumpIndicatorIce, Find<JumpIndicator>().GetComponent<SpriteRenderer>().color);
		// From ice, the jump's horizontal speed must be 0.6 times the normal one, leftward: a
		// jumpVelocity.x of 5 gives -3.
		Assert.Equal(-0.6f * Game.Player.Movement.jumpVelocity.x, Game.Player.Rigidbody2D.velocity.x, 1);
		Program.Wait(1f);
		Assert.Equal(side, Game.Player.transform.position.y, 1);
		Climb(2, "left");
		Assert.Equal(GameState.Running, Game.State);
	}

	[Fact]
	public void APlayerOnARocksCornerJumps()
	{
		StartRound();
		// Puts the player on the corner of a rock at x 1.25, where a jump must still lift the
		// round above 1.
		Game.Player.transform.position = new Vector3(1.25f, 0.3f, 0);
		Program.Wait(0.5f);

		Climb(1);

		Assert.True(Game.Round.Height > 1, "height " + Game.Round.Height);
	}

	[Fact]
	public void FirefliesAndFlowersOnTheWayArePickedUpAndCounted()
	{
		StartGame();
		// The flag is set on the started game before the round begins. The loop then jumps one
		// side at a time, at most 60 times, until both a firefly and a flower are collected.
		Game.Economy.Set("showEveryFlower", true);
		StartRound();

		string side = "right";
		for (int i = 0; i < 60 && (Game.Round.StarsCollected == 0 || Game.Round.FlowersCollected == 0); i++)
		{
			Climb(1, side);
			side = side == "left" ? "right" : "left";
		}

		Assert.True(Game.Round.StarsCollected > 0);
		Assert.True(Game.Round.FlowersCollected > 0);
		Assert.Equal(Game.Round.StarsCollected.ToString(), Text("Fireflies"));
	}

	[Fact]
	public void FlowersFollowTheClimbedHeightOnceTheWorldIsMovedBack()
	{
		StartRound();
		// With maxY at 50, the power jump's climb to about 350 must shift the world back. Flowers
		// must still appear during the climb afterwards, so they follow climbed height rather than
		// position.
		Game.Level.Positioner.Set("maxY", 50f);
		Game.Player.PreparePowerJump();
		Program.Execute("right");
		Program.Wait(8f);
		Assert.True(Game.Level.Positioner.MovedAmount > 0);

		Climb(8);

		Assert.True(Game.Round.FlowersShowed > 0);
	}

	[Fact]
	public void LaterLevelsLoadAndTheOldestUnloadAsThePlayerClimbs()
	{
		StartRound();
		string first = Game.Level.Levels[0].Info.name;
		string levelText = Text("Level");

		Climb(30);

		Assert.Equal(GameState.Running, Game.State);
		// After 30 jumps, at least four levels have come in turn, the first is unloaded, and at
		// most four are loaded at once.
		Assert.True(Game.Level.History.Count >= 4);
		Assert.False(Loaded(first));
		Assert.True(Game.Level.Levels.Count <= 4);
		Assert.NotEqual(levelText, Text("Level"));
		Assert.StartsWith(Game.Level.CurrentLevel.Info.name, Text("Level"));
	}

	[Fact]
	public void AFallEndsTheRoundWithItsScoreAndTheProfileCountsIt()
	{
		StartRound();
		Climb(4);
		Tap("Pause");
		Program.Wait(0.2f);
		Tap("Sound");
		Tap("Resume");
		Program.Wait(0.5f);

		Fall();
		Program.Wait(2f);

		Assert.Equal(GameState.Ended, Game.State);
		Assert.False(Find<EndGameMenu>().GetComponentInChildren<ToggleImageButton>().On);
		int height = int.Parse(Text("Height")), fireflies = int.Parse(Text("Fireflies"));
		Assert.Equal(Game.Round.HeightRounded, height);
		// The score is height plus 10 per firefly: height 12 with 2 fireflies gives 32. The end
		// menu's sound toggle shows the choice made in the pause menu.
		Assert.Equal(height + 10 * fireflies, int.Parse(Text("Score")));
		Assert.Equal(height, Game.Profile.LastHeight);
		Assert.Equal(height + 10 * fireflies, Game.Profile.ScoreHistory[0]);
	}

	[Fact]
	public void ADateFormatChangeBetweenRoundsKeepsTheDaysPlayedCount()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// The two cultures write short dates differently. Switching between rounds must
			// neither break the days-played count nor its games tally.
			CultureInfo.CurrentCulture = new CultureInfo("hu-HU");
			StartRound();
			Climb(2);
			Fall();
			Program.Wait(2f);
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Tap("Restart");
			Program.Wait(1f);
			Climb(2);
			Fall();
			Program.Wait(2f);

			Assert.Equal(1, Game.Profile.SubsequentDaysPlayed);
			Assert.Equal(2, Game.Profile.GamesPlayedWithCharacter[0]);
		}
		finally
		{
			// The culture is put back even when an assert fails, so later tests run with the
			// culture they started with.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void RestartPreparesAFreshRound()
	{
		StartRound();
		Climb(2);
		Fall();
		Program.Wait(2f);

		Tap("Restart");
		Program.Wait(1f);

		Assert.Equal(GameState.Prepared, Game.State);
		Assert.Equal(0, Game.Round.HeightRounded);
		// The player must be back at the start point (0, 0.3) within 0.01.
		Assert.True(Vector3.Distance(new Vector3(0, 0.3f, 0), Game.Player.transform.position) < 0.01f);
		Assert.Null(Find<EndGameMenu>());
	}

	[Fact]
	public void PauseStopsTimeUntilResumeAndTheBackKeyPausesToo()
	{
		StartRound();
		Climb(1);

		Tap("Pause");
		Assert.Equal(GameState.Paused, Game.State);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find<PauseMenu>());
		Program.Wait(0.2f);

		Tap("Resume");
		// Resume does not end the pause at once; within half a second the round is running and
		// time is back at 1.
		Assert.Equal(GameState.Paused, Game.State);
		Program.Wait(0.5f);
		Assert.Equal(GameState.Running, Game.State);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Find<PauseMenu>());

		// In a running round the back key pauses instead of leaving.
		Program.Execute("back");
		Assert.Equal(GameState.Paused, Game.State);
	}

	[Fact]
	public void MainMenuFromThePauseAndTheEndMenuReturnsToTheMainMenu()
	{
		StartRound();
		Climb(1);
		Tap("Pause");
		Program.Wait(0.2f);

		Tap("MainMenu");
		Program.Wait(1f);
		Assert.True(Loaded("MainMenuScene"));

		Game.Navigation.NavigateToGame();
		Program.Wait(1f);
		Climb(1);
		Fall();
		Program.Wait(2f);
		Tap("MainMenu");
		Program.Wait(1f);
		Assert.True(Loaded("MainMenuScene"));
	}
}
