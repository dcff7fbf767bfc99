/*
 * Reports games played with characterId divided by numGames as progress (3 of 5 gives 0.6), and
 * completes once the count reaches numGames.
 */
using UnityEngine;


public class PlayedAsCharacterAchievement: Achievement
{
	[SerializeField]
	protected int characterId;

	[SerializeField]
	protected int numGames;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (Game.Profile.GamesPlayedWithCharacter[characterId] < numGames)
		{
			return 1.0f * Game.Profile.GamesPlayedWithCharacter[characterId] / numGames;
		}

		Completed = true;

		return 1.0f;
	}
}
