/*
 * Completes only when this round's star count reaches numStars; below that it reports 0, with no
 * partial progress.
 */
using UnityEngine;


public class RoundStarsAchievement: Achievement
{
	[SerializeField]
	protected int numStars;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (roundReport.stars < numStars)
		{
			return 0;
		}

		Completed = true;

		return 1.0f;
	}
}
