/*
 * Reports all-time flowers over numFlowers as progress (30 of 120 gives 0.25), and completes once
 * the total reaches numFlowers.
 */
using UnityEngine;


public class TotalFlowersAchievement: Achievement
{
	[SerializeField]
	protected int numFlowers;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (Game.Profile.AllTimeFlowers < numFlowers)
		{
			return 1.0f * Game.Profile.AllTimeFlowers / numFlowers;
		}

		Completed = true;

		return 1.0f;
	}
}
