/*
 * Reports all-time stars over numStars as fractional progress, and completes once the total
 * reaches numStars.
 */
using UnityEngine;


public class TotalStarsAchievement: Achievement
{
	[SerializeField]
	protected int numStars;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (Game.Profile.AllTimeStars < numStars)
		{
			return 1.0f * Game.Profile.AllTimeStars / numStars;
		}

		Completed = true;

		return 1.0f;
	}
}
