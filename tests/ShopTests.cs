/*
 * Covers the profile screen, the social UI buttons and the shop. Each purchase test marks a
 * product as bought through BillingService before tapping it, and an unmarked product shows that
 * an unpaid tap grants nothing. OpenShop starts the game and waits one second for the shop scene.
 */
using Billing;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// These are the store product ids that BillingService.MarkBought and the shop buttons use.
	/// </summary>
	private const string FLOWERS_50 = "com.cylevel.fernflower.flowers_50";
	private const string REMOVE_ADS = "com.cylevel.fernflower.remove_ads";

	private static void OpenShop()
	{
		StartGame();
		Tap("Shop");
		Program.Wait(1f);
	}

	[Fact]
	public void TheProfileShowsTheBestsAfterARoundAndGoesBack()
	{
		StartRound();
		Climb(6);
		Fall();
		int height = Game.Profile.BestHeight;
		Tap("MainMenu");
		Program.Wait(3f);

		Tap("Profile");
		Program.Wait(1f);
		Assert.Equal(height.ToString(), Text("BestHeight"));
		Assert.Equal(Game.Profile.BestScore.ToString(), Text("BestScore"));
		// "30" is the flower count the profile shows after this one round.
		Assert.Equal("30", Text("Flowers"));

		Program.Execute("back");
		Program.Wait(1f);
		Assert.True(Loaded("MainMenuScene"));
	}

	[Fact]
	public void AchievementsAndLeaderboardSignInFirstThenShow()
	{
		StartGame();
		Tap("Profile");
		Program.Wait(1f);

		Tap("Achievements");
		Assert.True(Game.Social.LoggedIn);
		Assert.True(Logged("Google Play Games UI: achievements"));

		// Logging out before the second tap shows that the leaderboard button signs in on its own
		// as well.
		Game.Social.LogOut();
		Tap("Leaderboard");
		Assert.True(Game.Social.LoggedIn);
		Assert.True(Logged("Google Play Games UI: leaderboard leaderboard_best_score"));
	}

	[Fact]
	public void TheShopListsTheFlowerPacksAndRemoveAds()
	{
		OpenShop();

		string screen = Program.Screen();
		Assert.Contains("Text Description: 50 FLOWERS x", screen);
		Assert.Contains("Text Description: 500 FLOWERS x", screen);
		Assert.Contains("Text Description: REMOVE ADS", screen);
		Assert.Contains("Button remove_ads/Buy", screen);
	}

	[Fact]
	public void AnUnpaidPurchaseGivesNothing()
	{
		OpenShop();

		Tap("flowers_50/Buy");
		Program.Wait(0.1f);

		Assert.Equal(0, Game.Profile.Flowers);
	}

	[Fact]
	public void APaidFlowerPackAddsItsFlowers()
	{
		OpenShop();
		BillingService.MarkBought(FLOWERS_50);

		Tap("flowers_50/Buy");
		Program.Wait(0.1f);
		Assert.Equal(50, Game.Profile.Flowers);
		Assert.Equal("50", Text("Flowers"));
	}

	[Fact]
	public void PaidRemoveAdsStopsInterstitials()
	{
		OpenShop();
		BillingService.MarkBought(REMOVE_ADS);

		Tap("remove_ads/Buy");
		// Waits 110 seconds, past the 103-second point used in the interstitial test, so the delay
		// cannot be why TryShowAd fails.
		Program.Wait(110f);

		Assert.True(Game.Profile.AdsRemoved);
		Assert.False(Game.Ads.TryShowAd(null));
	}

	[Fact]
	public void RestorePurchasesBringsRemoveAdsBackToAFreshProfile()
	{
		StartGame();
		BillingService.MarkBought(REMOVE_ADS);
		BillingService.MarkBought(FLOWERS_50);
		Tap("Options");
		Program.Wait(1f);

		Find<OptionsMenu>().OnRestorePurchases();

		Assert.True(Game.Profile.AdsRemoved);
		// Restore brings back remove-ads, but the bought flower pack adds nothing, so the flowers
		// stay at 0.
		Assert.Equal(0, Game.Profile.Flowers);
	}
}
