/*
 * Completes only when this round's height reaches the height target; below that it reports 0, with
 * no partial progress.
 */
using UnityEngine;


public class RoundHeightAchievement: Achievement
{
	[SerializeField]
	protected int height;

	public override float Check(ProfileManager.RoundReport roundReport)
	{
		if (roundReport.height < height)
		{
			return 0;
		}

		Completed = true;

		return 1.0f;
	}
}
