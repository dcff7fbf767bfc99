/*
 * Tests that call LevelsProvider.GetNextLevel directly with level histories built by name, then
 * check the flower and price numbers from Economy and the profile. Some tests change
 * Game.Round.Height, because the choice of level depends on it. The constructor starts the game
 * and marks the tutorial as played.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The rules a round rests on: which level comes next, and the economy's numbers
/// </summary>
public class RulesTests : GameTest
{
	public RulesTests()
	{
		StartGame();
		Game.Profile.SetTutorialPlayed();
	}

	/// <summary>
	/// Looks the name up across all four level lists. First throws when no level has that name.
	/// </summary>
	private static LevelInfo Level(string name)
	{
		LevelsList list = Game.Level.Provider.levelsList;
		return list.startLevels.Concat(list.normalLevels).Concat(list.challengeLevels).Concat(list.rewardLevels).First(l => l.name == name);
	}

	private static List<LevelInfo> History(params string[] names)
	{
		return names.Select(Level).ToList();
	}

	[Fact]
	public void LevelTypesFollowEachOtherByDifficulty()
	{
		LevelsProvider provider = Game.Level.Provider;

		// At low height, Start and one Normal lead to Normal, two Normals to Challenge, a
		// Challenge to Reward, and a Reward to Normal.
		Assert.Equal(LevelInfo.Type.Normal, provider.GetNextLevel(History("Start A")).type);
		Assert.Equal(LevelInfo.Type.Normal, provider.GetNextLevel(History("Start A", "Normal A")).type);
		Assert.Equal(LevelInfo.Type.Challenge, provider.GetNextLevel(History("Start A", "Normal A", "Normal B")).type);
		Assert.Equal(LevelInfo.Type.Reward, provider.GetNextLevel(History("Normal A", "Normal B", "Challenge A")).type);
		Assert.Equal(LevelInfo.Type.Normal, provider.GetNextLevel(History("Challenge A", "Reward A")).type);

		// At height 600 one Normal is enough before a Challenge, and two Challenges come before a
		// Reward.
		Game.Round.Height = 600;
		Assert.Equal(LevelInfo.Type.Challenge, provider.GetNextLevel(History("Reward A", "Normal C")).type);
		Assert.Equal(LevelInfo.Type.Challenge, provider.GetNextLevel(History("Reward A", "Normal C", "Challenge B")).type);
		Assert.Equal(LevelInfo.Type.Reward, provider.GetNextLevel(History("Normal C", "Challenge B", "Challenge C")).type);
	}

	[Fact]
	public void TheDifficultyWindowWidensUntilALevelFitsAndNeverRepeatsTheLastOfItsType()
	{
		LevelsProvider provider = Game.Level.Provider;

		// Repeated 20 times so that a choice with any randomness has to give the same named level
		// every time.
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal("Challenge A", provider.GetNextLevel(History("Normal A", "Normal B")).name);
			Assert.Equal("Challenge B", provider.GetNextLevel(History("Challenge A", "Reward B", "Normal A", "Normal B")).name);
			Assert.Equal("Reward B", provider.GetNextLevel(History("Reward A", "Normal A", "Normal B", "Challenge A")).name);
			// Normal A is the last Normal in the history, so it must not be chosen again.
			Assert.NotEqual("Normal A", provider.GetNextLevel(History("Challenge A", "Reward B", "Normal A")).name);
		}

		Game.Round.Height = 900;
		Assert.Equal("Challenge C", provider.GetNextLevel(History("Reward A", "Normal D")).name);

		Game.Round.Height = 0;
		List<LevelInfo> rewards = provider.levelsList.rewardLevels;
		provider.levelsList.rewardLevels = new List<LevelInfo> { Level("Reward A") };
		// The only reward level is also the last reward in the history. The search runs on a task
		// with a 5 s limit, so an endless search fails the test instead of hanging it. The list is
		// restored before the asserts, so a failure leaves it unchanged.
		Task<LevelInfo> onlyLevel = Task.Run(() => provider.GetNextLevel(History("Reward A", "Normal A", "Normal B", "Challenge A")));
		bool found = onlyLevel.Wait(5000);
		provider.levelsList.rewardLevels = rewards;
		Assert.True(found, "no level found");
		Assert.Equal("Reward A", onlyLevel.Result.name);
	}

	[Fact]
	public void FlowersShowByHeightAndNoneBelow350AfterAPowerJump()
	{
		Game.Controller.PrepareGame();

		// At 90 no flowers show. Over 100 calls at 150, between 25 and 75 show, about one in two.
		// At 400 exactly one shows.
		Assert.Equal(0, Game.Economy.CalculateFlowersToShow(90));
		int shown = Enumerable.Range(0, 100).Sum(_ => Game.Economy.CalculateFlowersToShow(150));
		Assert.InRange(shown, 25, 75);
		Assert.Equal(1, Game.Economy.CalculateFlowersToShow(400));

		// After a power jump, heights below 350 show none, while 400 still shows one.
		Game.Round.UsePowerJump();
		Assert.Equal(0, Game.Economy.CalculateFlowersToShow(340));
		Assert.Equal(1, Game.Economy.CalculateFlowersToShow(400));
	}

	[Theory]
	[InlineData(1, 5, 3, 100)]
	[InlineData(2, 3, 5, 150)]
	[InlineData(3, 5, 5, 200)]
	public void PricesDependOnTheCharacter(int character, int magnet, int jump, int cost)
	{
		// Each row gives a character with its magnet price, power jump price and purchase cost,
		// all read after that character is selected.
		Game.Settings.SelectedCharacter = character;

		Assert.Equal(magnet, Game.Economy.MagnetPowerUpPrice);
		Assert.Equal(jump, Game.Economy.JumpPowerUpPrice);
		Assert.Equal(cost, Game.Profile.GetCharacter(character).cost.Value);
	}
}
