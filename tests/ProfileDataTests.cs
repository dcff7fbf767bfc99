/*
 * Tests of ProfileData on its own: a round trip through its JSON form, and Join, which merges
 * another profile into this one. Profile builds a four-character profile with one score in its
 * history and one game played with character 1.
 */
using Xunit;

public class ProfileDataTests : GameTest
{
	private static ProfileData Profile(int flowers, int allTimeFlowers, int games, int bestScore, bool secondCharacter)
	{
		var profile = new ProfileData(4);
		profile.Flowers = flowers;
		profile.AllTimeFlowers = allTimeFlowers;
		profile.GamesPlayed = games;
		profile.BestScore = bestScore;
		// The first character is always available; the second is available only when asked for.
		profile.AvailableCharacters = new[] { true, secondCharacter, false, false };
		profile.AddScoreToHistory(bestScore);
		profile.AddGamePlayedWithCharacter(1);
		return profile;
	}

	[Fact]
	public void ToJsonThenFromJsonGivesTheSameProfile()
	{
		ProfileData profile = Profile(42, 300, 7, 1234, true);
		profile.BestHeight = 88;
		profile.TutorialPlayed = true;
		profile.AdsRemoved = true;
		profile.YesterdayGameDate = "12/10/2026";
		profile.SubsequentDaysPlayed = 3;

		var copy = new ProfileData(4);
		copy.FromJSON(profile.ToJSON());

		// Comparing the JSON strings checks every stored field at once. The asserts after it pick
		// out single values.
		Assert.Equal(profile.ToJSON(), copy.ToJSON());
		Assert.Equal(42, copy.Flowers);
		Assert.Equal(new[] { true, true, false, false }, copy.AvailableCharacters);
		Assert.Equal(1234, copy.ScoreHistory[0]);
		Assert.Equal("12/10/2026", copy.YesterdayGameDate);
		Assert.True(copy.AdsRemoved);
	}

	[Fact]
	public void JoinKeepsTheLargerBestsAndTakesFlowersAndHistoryFromTheRicherProfiles()
	{
		ProfileData local = Profile(10, 100, 9, 500, false);
		ProfileData cloud = Profile(80, 250, 4, 900, true);
		cloud.AllTimeStars = 3;
		local.AllTimeStars = 30;

		// With cloud 80/250 flowers and local 10/100, the merge keeps best score 900 and all-time
		// stars 30 (the larger of each), flowers 80 and 250, characters available in either, and
		// games 9 with local's history.
		local.Join(cloud);

		Assert.Equal(900, local.BestScore);
		Assert.Equal(30, local.AllTimeStars);
		Assert.Equal(80, local.Flowers);
		Assert.Equal(250, local.AllTimeFlowers);
		Assert.Equal(new[] { true, true, false, false }, local.AvailableCharacters);
		Assert.Equal(9, local.GamesPlayed);
		Assert.Equal(500, local.ScoreHistory[0]);

		// A profile with no games takes the merged profile's 9 games and its history.
		ProfileData fresh = Profile(0, 0, 0, 0, false);
		fresh.Join(local);
		Assert.Equal(9, fresh.GamesPlayed);
		Assert.Equal(500, fresh.ScoreHistory[0]);
	}
}
