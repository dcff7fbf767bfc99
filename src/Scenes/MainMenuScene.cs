/*
 * Builds the main menu. A camera, a flower and a waterfall sound go at the scene root, and a menu
 * on a canvas is handed all of them, the curtain and the Game prefab.
 */
using UnityEngine;
using static SceneBuilder;

public static class MainMenuScene
{
	public static void Build()
	{
		GameCamera camera = Camera();
		Flower flower = Flower(Create("Flower"));
		AdvancedAudioSource waterfallSound = AdvancedSound("Waterfall Sound", null, "Waterfall");

		Canvas canvas = Canvas();
		MainMenu menu = Create<MainMenu>("MainMenu", canvas.transform, true);
		Label("Title", menu.transform, "FERN FLOWER");
		Button("Play", menu.transform, menu.OnPlay);
		Button("Profile", menu.transform, menu.OnProfile);
		Button("Options", menu.transform, menu.OnOptions);
		Button("Shop", menu.transform, menu.OnShop);

		// Reading GamePrefab.Prefab here builds the Game prefab if it hasn't been built yet.
		menu.Set("gamePrefab", GamePrefab.Prefab)
			.Set("flower", flower)
			.Set("waterfallSound", waterfallSound)
			.Set("camera", camera)
			.Set("curtain", Curtain(canvas.transform));
	}
}
