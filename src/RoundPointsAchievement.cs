/*
 * Completes only when this round's score reaches numPoints; below that it reports 0, with no
 * partial progress.
 */
using UnityEngine;


public class RoundPointsAchievement: Achievement
{
	[SerializeField]
	protected int numPoints;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (roundReport.score < numPoints)
		{
			return 0;
		}

		Completed = true;

		return 1.0f;
	}
}
