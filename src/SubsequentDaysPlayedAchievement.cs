/*
 * Completes once the profile's SubsequentDaysPlayed reaches days, and reports 0 until then with no
 * partial progress.
 */
using UnityEngine;


public class SubsequentDaysPlayedAchievement: Achievement
{
	[SerializeField]
	protected int days;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (Game.Profile.SubsequentDaysPlayed < days)
		{
			return 0;
		}

		Completed = true;

		return 1.0f;
	}
}
