/*
 * Builds the profile screen: a canvas with a ProfileMenu, labels for the flower count and best
 * results, a curtain on the canvas, and three buttons wired to the menu's handlers.
 */
using UnityEngine;
using static SceneBuilder;

public static class ProfileScene
{
	public static void Build()
	{
		Canvas canvas = Canvas();
		ProfileMenu menu = Create<ProfileMenu>("ProfileMenu", canvas.transform, true);
		Transform t = menu.transform;

		menu.Set("flowersText", Label("Flowers", t))
			.Set("bestScoreText", Label("BestScore", t))
			.Set("bestHeightText", Label("BestHeight", t))
			.Set("bestStarsText", Label("BestFireflies", t))
			.Set("bestFlowersText", Label("BestFlowers", t))
			.Set("curtain", Curtain(canvas.transform));

		Button("Achievements", t, menu.OnAchievements);
		Button("Leaderboard", t, menu.OnLeaderboard);
		Button("MainMenu", t, menu.OnMainMenu);
	}
}
