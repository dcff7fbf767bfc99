/*
 * Reports all-time height over the height target as fractional progress, and completes once the
 * total reaches it.
 */
using UnityEngine;


public class TotalHeightAchievement: Achievement
{
	[SerializeField]
	protected int height;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (Game.Profile.AllTimeHeight < height)
		{
			return 1.0f * Game.Profile.AllTimeHeight / height;
		}

		Completed = true;

		return 1.0f;
	}
}
