/*
 * Completes only when this round's flower count reaches numFlowers; below that it reports 0, with
 * no partial progress.
 */
using UnityEngine;


public class RoundFlowersAchievement: Achievement
{
	[SerializeField]
	protected int numFlowers;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (roundReport.flowers < numFlowers)
		{
			return 0;
		}

		Completed = true;

		return 1.0f;
	}
}
