/*
 * Tests of what follows a fall high enough to allow a revive: the menu and its price, reviving for
 * flowers or an ad, the pop-up when flowers are short, and ending the round. The constructor
 * climbs 30 jumps, requires height 50, then falls, so each test starts in the Killed state.
 */
using UnityEngine;
using Xunit;

public class ReviveTests : GameTest
{
	public ReviveTests()
	{
		StartRound();
		Climb(30);
		Assert.True(Game.Round.Height >= 50, "height " + Game.Round.Height);
		Fall();
	}

	[Fact]
	public void ARevivableFallShowsTheReviveMenu()
	{
		Assert.Equal(GameState.Killed, Game.State);
		Assert.NotNull(Find<ReviveMenu>());
		Assert.Equal("5", Text("RevivePrice"));

		// Even with the player put back on the last rock, the power-up buttons stay hidden while
		// the revive menu is up.
		Game.Player.transform.position = Game.Player.Movement.LastJumpPosition;
		Program.Wait(0.5f);
		Assert.Null(Find<PowerUpButton>());
	}

	[Fact]
	public void RevivingForFlowersTakesThePriceAndGoesOnFromTheLastRock()
	{
		int flowers = Game.Profile.Flowers;
		Vector3 lastRock = Game.Player.Movement.LastJumpPosition;

		Tap("ReviveForFlowers");
		Program.Wait(1f);

		// The revive costs 5 flowers and must put the player within 0.1 of the last rock.
		Assert.Equal(flowers - 5, Game.Profile.Flowers);
		Assert.Equal(GameState.Running, Game.State);
		Assert.True(Vector3.Distance(lastRock, Game.Player.transform.position) < 0.1f);
		Assert.True(Game.Round.PlayerRevived);
		float height = Game.Round.Height;
		// A player standing right of 1.5 is on the right rock, so the climb goes left first.
		Climb(2, Game.Player.transform.position.x > 1.5f ? "left" : "right");
		Assert.True(Game.Round.Height > height);
	}

	[Fact]
	public void WithTooFewFlowersThePopUpShows()
	{
		Game.Profile.RemoveFlowers(Game.Profile.Flowers);

		Tap("ReviveForFlowers");

		// With no flowers the pop-up opens and the round stays Killed.
		Assert.NotNull(Find<BuyFlowersPopUp>());
		Assert.Equal(GameState.Killed, Game.State);
	}

	[Fact]
	public void TheRewardedAdRevives()
	{
		Tap("ReviveForAd");
		Program.Wait(1f);

		Assert.Equal(GameState.Running, Game.State);
		Assert.True(Game.Round.PlayerRevived);
		Assert.True(Logged("Ad: rewarded video"));
	}

	[Fact]
	public void EndingThereShowsTheEndMenu()
	{
		Tap("EndRound");
		Program.Wait(2f);

		Assert.Equal(GameState.Ended, Game.State);
		Assert.NotNull(Find<EndGameMenu>());
		Assert.Equal(Game.Round.HeightRounded.ToString(), Text("Height"));
	}
}
