/*
 * Returns the profile's bats encountered divided by numBats as progress, and completes once the
 * count reaches numBats.
 */
using UnityEngine;


public class BatsAchievement: Achievement
{
	[SerializeField]
	protected int numBats;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (Game.Profile.BatsEncountered < numBats)
		{
			return 1.0f * Game.Profile.BatsEncountered / numBats;
		}

		Completed = true;

		return 1.0f;
	}
}
