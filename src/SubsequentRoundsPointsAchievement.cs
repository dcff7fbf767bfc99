/*
 * Completes only when each of the first numGames entries in the profile's score history is at
 * least numPoints; any lower entry reports 0.
 */
using UnityEngine;


public class SubsequentRoundsPointsAchievement: Achievement
{
	[SerializeField]
	protected int numPoints;		
	[SerializeField]
	protected int numGames;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		int[] scoreHistory = Game.Profile.ScoreHistory;

		for (int i = 0; i < numGames; i++)
		{
			if (scoreHistory[i] < numPoints)
			{
				return 0;
			}
		}

		Completed = true;

		return 1.0f;
	}
}
