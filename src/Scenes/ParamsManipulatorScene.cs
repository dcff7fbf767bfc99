/*
 * Builds the tuning screen on a canvas. It holds a player image and one Param row per jump
 * setting, each with a title, a value and a plus and a minus button. Apply and MainMenu buttons
 * are wired to the manipulator.
 */
using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The tuning screen for the selected character's jump: twelve params with + and − buttons
/// </summary>
public static class ParamsManipulatorScene
{
	public static void Build()
	{
		Canvas canvas = Canvas();
		ParamsManipulator manipulator = Create<ParamsManipulator>("ParamsManipulator", canvas.transform, true);
		Transform t = manipulator.transform;

		manipulator.playerImage = Image("Player", t).gameObject.AddComponent<PivotImage>();
		// The third argument is the step per press: 0.1 for most params, 0.05 for the two delays,
		// 0.5 for the two jump velocity parts and 1 for the two enabled params.
		manipulator.playerMass = Param(ParamsManipulator.PLAYER_MASS, t, 0.1f);
		manipulator.playerDrag = Param(ParamsManipulator.PLAYER_DRAG, t, 0.1f);
		manipulator.playerGravity = Param(ParamsManipulator.PLAYER_GRAVITY, t, 0.1f);
		manipulator.playerDelay = Param(ParamsManipulator.PLAYER_DELAY, t, 0.05f);
		manipulator.playerJumpX = Param(ParamsManipulator.PLAYER_JUMP_X, t, 0.5f);
		manipulator.playerJumpY = Param(ParamsManipulator.PLAYER_JUMP_Y, t, 0.5f);
		manipulator.fallGravity = Param(ParamsManipulator.FALL_GRAVITY, t, 0.1f);
		manipulator.shortJumpGravity = Param(ParamsManipulator.SHORT_JUMP_GRAVITY, t, 0.1f);
		manipulator.longJumpGravity = Param(ParamsManipulator.LONG_JUMP_GRAVITY, t, 0.1f);
		manipulator.longJumpDelay = Param(ParamsManipulator.LONG_JUMP_DELAY, t, 0.05f);
		manipulator.magnetEnabled = Param(ParamsManipulator.MAGNET_ENABLED, t, 1f);
		manipulator.jumpEnabled = Param(ParamsManipulator.JUMP_ENABLED, t, 1f);

		Button("Apply", t, manipulator.OnApply);
		Button("MainMenu", t, manipulator.OnMainMenu);
	}

	/// <summary>
	/// The button names are the param's name with " +" or " -" added, and each button calls back
	/// into this Param.
	/// </summary>
	private static Param Param(string name, Transform parent, float increaseAmount)
	{
		Param param = Create<Param>(name, parent, true);
		param.increaseAmount = increaseAmount;
		param.titleText = Label("Title", param.transform);
		param.valueText = Label("Value", param.transform);
		Button(name + " +", param.transform, param.OnIncrease);
		Button(name + " -", param.transform, param.OnDecrease);
		return param;
	}
}
