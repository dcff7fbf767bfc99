/*
 * Tests for the magnet and power jump buttons in a round. They cover the flower price, what each
 * power-up does to the player and the world, the pop-up when flowers run short, and the buttons
 * hiding while the player is airborne. The constructor marks the power-ups tutorial as played
 * before each round starts.
 */
using UnityEngine;
using Xunit;

public class PowerUpTests : GameTest
{
	/// <summary>A round after the one that showed the power-ups tutorial, with its welcome flowers.</summary>
	public PowerUpTests()
	{
		StartGame();
		Game.Profile.SetPowerUpsTutorialPlayed();
		StartRound();
	}

	[Fact]
	public void TheMagnetPullsAFireflyIn()
	{
		// The round starts with 30 flowers, and the magnet takes 5 of them at once.
		Assert.Equal(30, Game.Profile.Flowers);
		Tap("Magnet");
		Assert.True(Game.Player.Magnet.Active);
		Assert.Equal(25, Game.Profile.Flowers);
		Assert.True(Game.Round.MagnetUsed);

		// A firefly taken from the pool is placed 2.5 right and 1 up of the player and reset.
		// Within 0.1 s the magnet gives it velocity, and within 1.6 s it is collected and back out
		// of sight.
		Star star = Game.Factory.StarPool.Obtain();
		star.transform.position = Game.Player.transform.position + new Vector3(2.5f, 1f, 0);
		star.gameObject.SetActive(true);
		star.Reset();
		Program.Wait(0.1f);
		Assert.NotEqual(Vector2.zero, star.Rigidbody2D.velocity);

		Program.Wait(1.5f);
		Assert.Equal(1, Game.Round.StarsCollected);
		Assert.False(star.gameObject.activeSelf);
	}

	[Fact]
	public void ThePowerJumpLiftsThePlayerHigh()
	{
		Tap("PowerJump");
		Assert.True(Game.Player.JumpPowerUp.Active);
		AdvancedAudioSource wind = Game.Audio.transform.Find("Power Jump Wind").GetComponent<AdvancedAudioSource>();

		Program.Execute("right");
		Program.Wait(1f);
		Assert.True(wind.isPlaying);
		Program.Wait(8f);

		// One power jump lifts the round to between 350 and 352. After that, the boost and its
		// wind sound are over, and normal jumps still climb.
		Assert.InRange(Game.Round.Height, 350f, 352f);
		Assert.False(Game.Player.JumpPowerUp.Active);
		Assert.False(wind.isPlaying);
		Climb(2);
		Assert.Equal(GameState.Running, Game.State);
		Assert.True(Game.Round.Height > 352f, "height " + Game.Round.Height);
	}

	[Fact]
	public void APowerUpWithoutFlowersOpensThePopUp()
	{
		// Removing all flowers makes the magnet's price unaffordable.
		Game.Profile.RemoveFlowers(Game.Profile.Flowers);

		Tap("Magnet");

		Assert.False(Game.Player.Magnet.Active);
		Assert.NotNull(Find<BuyFlowersPopUp>());
		Assert.Equal("50 FLOWERS x", Text("Description"));
		Tap("Close");
		Assert.Null(Find<BuyFlowersPopUp>());
	}

	[Fact]
	public void PowerUpsHideInTheAir()
	{
		Assert.NotNull(Find<PowerUpButton>());

		Program.Execute("right");
		// The buttons vanish straight after the jump command, before any wait, and are back once
		// the player has landed.
		Assert.Null(Find<PowerUpButton>());

		Program.Wait(1f);
		Assert.NotNull(Find<PowerUpButton>());
	}
}
