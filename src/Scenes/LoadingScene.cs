using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The first scene: the loading screen, which loads the main menu
/// </summary>
public static class LoadingScene
{
	public const string NAME = "LoadingScene";

	public static void Build()
	{
		Canvas canvas = Canvas();
		Create<LoadingMenu>("LoadingMenu", canvas.transform, true)
			.Set("loadingIndicator", Label("Loading", canvas.transform, "LOADING"))
			.Set("animationTime", 0.5f)
			.Set("minAlpha", 0.3f);
	}
}
