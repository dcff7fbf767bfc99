/*
 * Registers a builder with Engine for each scene name: first the fixed menu and game scenes, then
 * one scene for each level in a new levels list. Each level's builder calls LevelScene.Build with
 * that level and its type.
 */
using UnityEngine;

/// <summary>
/// The project's build settings: every scene by name, the first one first
/// </summary>
public static class BuildSettings
{
	public static void Register()
	{
		Engine.RegisterScene(LoadingScene.NAME, LoadingScene.Build);
		Engine.RegisterScene("MainMenuScene", MainMenuScene.Build);
		Engine.RegisterScene("GameScene", GameScene.Build);
		Engine.RegisterScene("IntroScene", IntroScene.Build);
		Engine.RegisterScene("PlayerSelectionScene", PlayerSelectionScene.Build);
		Engine.RegisterScene("OptionsScene", OptionsScene.Build);
		Engine.RegisterScene("CreditsScene", CreditsScene.Build);
		Engine.RegisterScene("ProfileScene", ProfileScene.Build);
		Engine.RegisterScene("ShopScene", ShopScene.Build);
		Engine.RegisterScene("ParamsManipulatorScene", ParamsManipulatorScene.Build);

		// Each call makes a new LevelsList, and GamePrefab.Build makes its own copy with the same
		// level names.
		LevelsList levels = GamePrefab.CreateLevelsList();
		Register(levels.tutorialLevels, LevelInfo.Type.Tutorial);
		Register(levels.startLevels, LevelInfo.Type.Start);
		Register(levels.normalLevels, LevelInfo.Type.Normal);
		Register(levels.challengeLevels, LevelInfo.Type.Challenge);
		Register(levels.rewardLevels, LevelInfo.Type.Reward);
	}

	private static void Register(System.Collections.Generic.List<LevelInfo> levels, LevelInfo.Type type)
	{
		foreach (LevelInfo level in levels)
		{
			// foreach gives every pass its own level variable, so each lambda builds its own level
			// and not the last one.
			Engine.RegisterScene(level.name, () => LevelScene.Build(level, type));
		}
	}
}
