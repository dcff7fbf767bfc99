/*
 * Drives the game's Google Play Games services, ads and analytics through whole rounds and checks
 * what reaches the platform. The cloud helpers open the "fernflower_save" slot and encrypt or
 * decrypt profile JSON with the salt taken from ProfileManager, so the tests read and write the
 * same format as the game. Each test ends by checking platform state or log lines.
 */
using System.Reflection;
using System.Text;
using Common.Cryptography;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// Reads the private static CLOUD_SAVE_SALT of ProfileManager by reflection, so cloud data
	/// written here decrypts in the game and the other way round.
	/// </summary>
	private static readonly string CloudSalt = (string)typeof(ProfileManager).GetField("CLOUD_SAVE_SALT", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	private static ISavedGameClient SavedGames
	{
		get { return PlayGamesPlatform.Instance.SavedGame; }
	}

	private static void WriteCloud(ProfileData profile)
	{
		// The sign-in state is kept so the user can be signed back out afterwards, which lets a
		// test seed the cloud while the game still starts logged out.
		bool signedIn = PlayGamesPlatform.Instance.localUser.authenticated;
		PlayGamesPlatform.Instance.localUser.Authenticate(null);
		// The payload is the AES text of the profile JSON, taken as UTF-8 bytes, which is the
		// reverse of what ReadCloud does.
		byte[] data = Encoding.UTF8.GetBytes(AES.Encrypt(profile.ToJSON(), CloudSalt));
		SavedGames.OpenWithAutomaticConflictResolution("fernflower_save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
			(status, metadata) => SavedGames.CommitUpdate(metadata, new SavedGameMetadataUpdate(), data, (s, m) => { }));
		if (!signedIn) PlayGamesPlatform.Instance.SignOut();
	}

	private static ProfileData ReadCloud()
	{
		// The profile stays null if the read callback has not run by the time the method returns.
		ProfileData profile = null;
		SavedGames.OpenWithAutomaticConflictResolution("fernflower_save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
			(status, metadata) => SavedGames.ReadBinaryData(metadata, (s, data) => {
				profile = new ProfileData(4);
				profile.FromJSON(AES.Decrypt(Encoding.UTF8.GetString(data), CloudSalt));
			}));
		return profile;
	}

	private static void PlayARound(int jumps)
	{
		StartRound();
		Climb(jumps);
		Fall();
	}

	[Fact]
	public void AchievementsAreReportedAfterARoundThatMeetsThemButNotOnceCompletedOnThePlatform()
	{
		StartGame();
		PlayGamesPlatform.Instance.localUser.Authenticate(null);
		// Completes Points 300 directly on the platform under a separate sign-in, so the game must
		// learn of it when it loads achievements and must not report it again.
		PlayGamesPlatform.Instance.ReportProgress("achievement_points_300", 100, null);
		PlayGamesPlatform.Instance.SignOut();
		Game.Social.LogIn(null);

		StartRound();
		Game.Profile.AddFlowers(100);
		Climb(24);
		Fall();

		Assert.True(Logged("Reported achievement: Total Height 1000"));
		Assert.True(Logged("achievement achievement_total_flowers_100 at 100%"));
		Assert.True(Game.Profile.BatsEncountered > 0);
		Assert.True(Logged("Reported achievement: Bats 10"));
		Assert.True(Logged("Got 1 achievement instances"));
		// The game must not report Points 300 again, yet its local Achievement is still marked
		// completed from the platform data.
		Assert.False(Logged("Reported achievement: Points 300"));
		var achievements = Game.Achievements.GetComponentsInChildren<Achievement>();
		Assert.True(System.Array.Find(achievements, a => a.Id == "achievement_points_300").Completed);
	}

	[Fact]
	public void ANewBestScoreReachesTheLeaderboard()
	{
		StartGame();
		Game.Social.LogIn(null);

		PlayARound(4);

		Assert.True(Game.Profile.BestScore > 0);
		Assert.Equal(Game.Profile.BestScore, PlayGamesPlatform.Instance.Scores["leaderboard_best_score"]);
	}

	[Fact]
	public void ACloudSaveJoinsIntoAFreshProfileAfterSignInAndARicherLocalOneIsSavedBack()
	{
		// The cloud save records one game, 400 flowers and a best height of 77, and makes
		// character 2 available.
		var cloud = new ProfileData(4) { Flowers = 400, AllTimeFlowers = 500, GamesPlayed = 1, BestHeight = 77 };
		cloud.AvailableCharacters = new[] { true, false, true, false };
		WriteCloud(cloud);
		// Two rounds are played while signed out, and the 8-second wait gives local saving time to
		// finish before the sign-in.
		PlayARound(4);
		Tap("Restart");
		Program.Wait(1f);
		Climb(2);
		Fall();
		Program.Wait(8f);

		Game.Social.LogIn(null);
		// Waits until the saved-back cloud shows 2 games, the local count rather than the sum of
		// 3, while the flowers, height and character from the cloud are kept.
		Settle(() => ReadCloud().GamesPlayed == 2);

		Assert.Equal(400, Game.Profile.Flowers);
		Assert.Equal(77, Game.Profile.BestHeight);
		Assert.True(Game.Profile.GetCharacter(2).Available);
		Assert.Equal(2, ReadCloud().GamesPlayed);
		Assert.Equal(400, ReadCloud().Flowers);
	}

	[Fact]
	public void ARestartOfTheProgramKeepsTheProfile()
	{
		PlayARound(6);
		Game.Profile.AddFlowers(200);
		Game.Profile.BuyCharacter(3);
		int best = Game.Profile.BestHeight, flowers = Game.Profile.Flowers;

		Restart();

		Assert.Equal(best, Game.Profile.BestHeight);
		Assert.Equal(flowers, Game.Profile.Flowers);
		Assert.True(Game.Profile.GetCharacter(3).Available);
		Assert.NotEqual("", PlayerPrefs.GetString("profile"));
		// The stored profile must be non-empty and must not contain this substring.
		Assert.DoesNotContain("bHe", PlayerPrefs.GetString("profile"));
	}

	[Fact]
	public void AnInterstitialShowsOnTheFirstExitAfterTheDelayAndTheExitGoesOn()
	{
		StartRound();
		Tap("Pause");
		Program.Wait(0.5f);
		Tap("MainMenu");
		Program.Wait(2f);
		Assert.True(Loaded("MainMenuScene"));
		Assert.False(Logged("Ad: interstitial"));

		Game.Navigation.NavigateToGame();
		// Waits until 103 seconds of unscaled time have passed; Mathf.Max stops the wait from
		// going negative if that time is already past. For example, at 10 seconds it waits 93.
		Program.Wait(Mathf.Max(0, 103f - Time.unscaledTime));
		Tap("Pause");
		Program.Wait(0.5f);
		Tap("MainMenu");
		// The ad is logged right when MainMenu is tapped, and the 2-second wait that follows shows
		// the exit still loads the menu.
		Assert.True(Logged("Ad: interstitial"));
		Program.Wait(2f);
		Assert.True(Loaded("MainMenuScene"));
	}

	[Fact]
	public void EventsPrintOnLevelEntryAndDeath()
	{
		StartRound();
		Assert.True(Logged("Analytics event: LevelEntered {level: Start"));

		// Thirty jumps reach a Normal level, so both level entries and the death event can be
		// checked in one round.
		Climb(30);
		Fall();

		Assert.True(Logged("Analytics event: LevelEntered {level: Normal"));
		Assert.True(Logged("Analytics event: PlayerKilled {level: "));
	}
}
