/*
 * Plays the tutorial round from the intro and then a normal round. It checks that the first run
 * has a tutorial level and no power-up button, and that the next run goes through character
 * selection to a Start level. That level shows the power-up tutorial text and the button, with 30
 * flowers earned from the tutorial round.
 */
using Xunit;

public class TutorialTests : GameTest
{
	[Fact]
	public void AfterTheTutorialRoundPlayLeadsToTheSelectionAndAStartLevelWithThePowerUpsTutorial()
	{
		StartGame();
		Tap("Play");
		Program.Wait(1f);
		// Skipping the intro leads straight into the tutorial round.
		Tap("Skip");
		Program.Wait(1f);
		Assert.True(Game.Round.Tutorial);
		Assert.Equal(LevelInfo.Type.Tutorial, Game.Level.Levels[0].Info.type);
		Assert.Null(Find<PowerUpButton>());

		Climb(2);
		Fall();
		Assert.Equal(GameState.Ended, Game.State);
		Assert.True(Game.Profile.TutorialPlayed);
		Tap("MainMenu");
		Program.Wait(2f);

		Tap("Play");
		Program.Wait(1f);
		Assert.True(Loaded("PlayerSelectionScene"));
		Tap("Play");
		Program.Wait(1.5f);

		Assert.True(Loaded("GameScene"));
		Assert.Equal(LevelInfo.Type.Start, Game.Level.Levels[0].Info.type);
		Assert.False(Game.Round.Tutorial);
		Assert.Equal(30, Game.Profile.Flowers);
		Assert.Equal("BUY POWER-UPS FOR FLOWERS", Text("PowerUpsTutorialText"));
		Assert.NotNull(Find<PowerUpButton>());
	}
}
