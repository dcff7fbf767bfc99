/*
 * Tests that start a round through the GameTest helpers, play it with taps, waits, climbs and
 * falls, and then check what the player sees or what the world does: height marker lines, the
 * background lines that scroll with the climb, wind, waterfall and prewarm clouds lent out by the
 * factory pools, the selected character's colours, the time freeze and the player bot. Each test
 * begins on a fresh engine with its own PlayerPrefs file, so the profile values it reads come only
 * from rounds it played itself.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests : GameTest
{
	/// <summary>
	/// Returns the first object named name among the transforms FindObjectsOfType yields, or null
	/// when none has that name.
	/// </summary>
	private static GameObject Active(string name)
	{
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
	}

	[Fact]
	public void HeightLinesMarkTheBestAndTheLastHeight()
	{
		// Two rounds leave a best height from 14 jumps and a last height from 6. After the second
		// restart, the newly prepared round must show both lines.
		StartRound();
		Climb(14);
		Fall();
		int best = Game.Profile.BestHeight;
		Tap("Restart");
		Program.Wait(1f);
		Climb(6);
		Fall();
		int last = Game.Profile.LastHeight;
		Tap("Restart");
		Program.Wait(1f);

		// A gap of more than 5 proves that the second round set neither the best nor a height near
		// it, so the two lines are told apart by position.
		Assert.True(best - last > 5, best + " " + last);
		// The integer height must equal the line's y exactly, so each line sits at the
		// whole-number height.
		Assert.Equal(best, Active("Best Height Line(Clone)").transform.position.y);
		Assert.Equal(last, Active("Last Height Line(Clone)").transform.position.y);
	}

	[Fact]
	public void BackgroundLinesAreAddedAboveAndDroppedBelow()
	{
		StartRound();
		// The test reads the same collection again after climbing, so it relies on CurrentLines
		// being changed in place rather than replaced.
		var lines = Game.Effects.BackgroundLines.CurrentLines;
		Assert.Equal(new[] { 0f, 20f, 40f }, lines.Select(l => l.transform.position.y));

		Climb(20);

		// After 20 jumps there are still three lines. The lowest is at 20 or above and the spacing
		// of 20 holds, so lines were added above and dropped below, never just added.
		Assert.Equal(3, lines.Count);
		Assert.True(lines[0].transform.position.y >= 20f);
		Assert.Equal(lines[0].transform.position.y + 40f, lines[2].transform.position.y);
	}

	[Fact]
	public void WindSwitchesItsForceAndTurnsRoundWithItsLevel()
	{
		StartRound();
		// Climbs 4 jumps at a time, at most 20 times, until a level holding a Wind has loaded;
		// Find returns null before that.
		for (int i = 0; i < 20 && Find<Wind>() == null; i++)
		{
			Climb(4);
		}
		Wind wind = Find<Wind>();
		AreaEffector2D effector = wind.GetComponent<AreaEffector2D>();
		float angle = effector.forceAngle;

		Program.Wait(4f);
		// At 4 s the force is +0.5 and at 7.5 s it is -0.5, both to 2 decimal places, so the wind
		// switches direction between those times.
		Assert.Equal(0.5f, effector.forceMagnitude, 2);
		Program.Wait(3.5f);
		Assert.Equal(-0.5f, effector.forceMagnitude, 2);

		// Reflect, sent to the wind's level, must mirror the angle about the vertical: a saved
		// angle of 30 becomes 150.
		wind.GetComponentInParent<Level>().SendMessage("Reflect");
		Assert.Equal(180 - angle, effector.forceAngle);
	}

	[Fact]
	public void WaterfallsTakeCloudsFromThePoolsAndGiveThemBack()
	{
		StartRound();
		Waterfall waterfall = Find<Waterfall>();
		Program.Wait(0.5f);
		PooledParticleSystem[] clouds = Game.Factory.WaterfallFrontCloudsPool.GetComponentsInChildren<PooledParticleSystem>(true);
		// Single throws unless exactly one front cloud is taken, so the waterfall holds one cloud
		// after half a second.
		PooledParticleSystem taken = clouds.Single(c => !c.isAvailable);
		Assert.True(taken.gameObject.activeSelf);

		// Deactivating the waterfall alone has to give the cloud back: marked available and
		// inactive.
		waterfall.gameObject.SetActive(false);

		Assert.True(taken.isAvailable);
		Assert.False(taken.gameObject.activeSelf);
	}

	[Fact]
	public void PrewarmTakesEveryCloudAndGivesThemBack()
	{
		StartRound();
		Prewarm prewarm = Find<Prewarm>();
		Assert.NotNull(prewarm);
		PooledParticleSystem[] clouds = Game.Factory.WaterfallBackCloudsPool.GetComponentsInChildren<PooledParticleSystem>(true);
		Assert.Equal(Game.Factory.WaterfallBackCloudsPool.startCount, clouds.Length);

		Program.Wait(0.5f);
		Assert.True(clouds.Count(c => c.isAvailable) >= clouds.Length - 1);
		Assert.All(clouds, c => Assert.NotEqual(c.isAvailable, c.gameObject.activeSelf));
	}

	[Fact]
	public void ColorsFollowTheSelectedCharacterAndTheCameraBackgroundToo()
	{
		StartRound(character: 2);
		PlayerCharacterInfo tur = Game.Profile.GetCharacter(2);

		Assert.Equal(tur.colors.rockColor, GamePrefab.RockMaterials[0].color);
		Assert.Equal(tur.colors.waterfallColor, GamePrefab.WaterfallMaterial.color);
		Assert.Equal(tur.colors.indicatorRockColor, Game.Colors.JumpIndicatorRock);
		// Same checks reference equality: the camera background must use the character's own
		// material object, not a copy of it.
		Assert.Same(tur.colors.backgroundMaterial, Game.Camera.background.GetComponent<MeshRenderer>().sharedMaterial);

		// Changing SelectedCharacter alone, with no new round, must recolour the shared rock
		// material.
		Game.Settings.SelectedCharacter = 1;
		Assert.Equal(Game.Profile.GetCharacter(1).colors.rockColor, GamePrefab.RockMaterials[0].color);
	}

	[Fact]
	public void FreezeStopsTimeAndStartsItAgain()
	{
		StartRound();

		// At 0.3 s time is still stopped and by 0.6 s it runs again. The freeze therefore has to
		// count time that timeScale does not scale, or a scale of 0 would hold it forever.
		Game.Effects.Freeze(0.5f);
		Assert.Equal(0f, Time.timeScale);
		Program.Wait(0.3f);
		Assert.Equal(0f, Time.timeScale);
		Program.Wait(0.3f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ThePlayerBotPlaysByItself()
	{
		StartGame();
		// The bot flag is set by name before the round starts. The round must then be running, and
		// above height 10, after 10 s with no input.
		Game.Controller.Set("usePlayerBot", true);
		StartRound();

		Program.Wait(10f);

		Assert.Equal(GameState.Running, Game.State);
		Assert.True(Game.Round.Height > 10, "height " + Game.Round.Height);
	}
}
