/*
 * Builds a level scene under a Level root. Rows of rock and ice go under Rocks, with empty markers
 * for star and flower places, one star near the top and an End marker at the top. The number of
 * rows, the number of stars, the ice and the bats depend on difficulty. Wind, waterfall and
 * prewarm depend on type.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The level scenes: one plain placeholder layout, built from each level's name, type and difficulty.
/// Rows 1.8 apart: a rock in the middle on even rows, a rock on each side on odd rows, so that a player
/// climbs by jumping left and right in turn, whether the level is reflected or not. In harder levels, ice beside
/// some side rocks, a little higher: a short tap outward lands on it, and the weaker jump from ice reaches back;
/// and bats across the middle of levels of difficulty 20 and up.
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// The vertical gap between rows; SIDE is each side rock's x distance from the middle.
	/// </summary>
	public const float ROW = 1.8f;
	public const float SIDE = 3f;

	public static void Build(LevelInfo info, LevelInfo.Type type)
	{
		Level level = Create<Level>(info.name);
		Transform root = level.transform;
		// Integer division adds two rows per full 25 of difficulty: 0 gives 8 rows, 50 gives 12
		// and 80 gives 14. The count is always even.
		int rows = 8 + info.difficulty / 25 * 2;

		Transform rocks = Create("Rocks", root).transform;
		Transform starPositions = Create("StarPositions", root).transform;
		Transform flowerPositions = Create("FlowerPositions", root).transform;

		for (int i = 0; i < rows; i++)
		{
			float y = i * ROW;
			if (i % 2 == 0)
			{
				// i / 2 % 2 flips the material on every middle rock: rows 0, 2, 4 and 6 use
				// materials 0, 1, 0 and 1.
				Surface<Rock>("Rock", rocks, new Vector2(0, y), 2f, SceneBuilder.ROCKS_LAYER, GamePrefab.RockMaterials[i / 2 % 2]);
				// Star places sit 2.5 above a middle rock, 2 to each side. Flower places sit 2.5
				// above a side row, 1 to each side.
				Create("Star Position", starPositions).transform.localPosition = new Vector3(2f, y + 2.5f, 0);
				Create("Star Position", starPositions).transform.localPosition = new Vector3(-2f, y + 2.5f, 0);
				continue;
			}

			Surface<Rock>("Rock", rocks, new Vector2(-SIDE, y), 1.6f, SceneBuilder.ROCKS_LAYER, GamePrefab.RockMaterials[0]);
			Surface<Rock>("Rock", rocks, new Vector2(SIDE, y), 1.6f, SceneBuilder.ROCKS_LAYER, GamePrefab.RockMaterials[1]);
			Create("Flower Position", flowerPositions).transform.localPosition = new Vector3(1f, y + 2.5f, 0);
			Create("Flower Position", flowerPositions).transform.localPosition = new Vector3(-1f, y + 2.5f, 0);

			// Ice goes only on rows 3, 7, 11 and so on (y 5.4, 12.6, 19.8), and never at
			// difficulty 0. It spans x 4.2 to 5.0, just past the side rock's 2.2 to 3.8, and sits
			// 0.6 higher.
			if (info.difficulty > 0 && i % 4 == 3)
			{
				Surface<Ice>("Ice", rocks, new Vector2(-SIDE - 1.6f, y + 0.6f), 0.8f, SceneBuilder.ICE_LAYER, GamePrefab.IceMaterial);
				Surface<Ice>("Ice", rocks, new Vector2(SIDE + 1.6f, y + 0.6f), 0.8f, SceneBuilder.ICE_LAYER, GamePrefab.IceMaterial);
			}
		}

		// A clone of the cached star, placed half a row below End: 8 rows put it at 13.5.
		Star potentialStar = Object.Instantiate(GamePrefab.StarPrefab().GetComponent<Star>(), root);
		potentialStar.transform.localPosition = new Vector3(0, rows * ROW - 0.9f, 0);

		level.end = Create("End", root).transform;
		level.end.localPosition = new Vector3(0, rows * ROW, 0);
		// One star plus one per full 30 of difficulty: 20 gives 1, 60 gives 3 and 90 gives 4.
		level.numStars = 1 + info.difficulty / 30;
		level.reflectable = true;
		level.potentialStars = new List<Star> { potentialStar };
		level.starPositions = starPositions;
		level.flowerPositions = flowerPositions;

		if (info.difficulty >= 20)
		{
			// Half a row above the middle row: 8 rows give 4 × 1.8 + 0.9 = 8.1, between rows 4 and
			// 5. Since rows is even, rows / 2 is exact.
			Bats(root, rows / 2 * ROW + ROW / 2);
		}
		if (type == LevelInfo.Type.Challenge)
		{
			Wind(root, rows * ROW);
		}
		if (type == LevelInfo.Type.Normal || type == LevelInfo.Type.Reward)
		{
			Waterfall(root);
		}
		if (type == LevelInfo.Type.Start)
		{
			Create<Prewarm>("Prewarm", root);
		}
	}

	private static void Surface<T>(string name, Transform parent, Vector2 top, float width, int layer, Material material) where T : Surface
	{
		GameObject go = Create(name, parent);
		go.layer = layer;
		go.transform.localPosition = top;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(width, 0.4f);
		collider.offset = new Vector2(0, -0.2f);
		go.AddComponent<T>();
	}

	private static void Bats(Transform level, float y)
	{
		Bats bats = Create<Bats>("Bats", level);
		bats.transform.localPosition = new Vector3(0, y, 0);
		BoxCollider2D area = bats.gameObject.AddComponent<BoxCollider2D>();
		area.size = new Vector2(10, 1);
		area.isTrigger = true;
	}

	private static void Wind(Transform level, float height)
	{
		Wind wind = Create<Wind>("Wind", level);
		// Centred at half the height, with a box as tall as the level, so the area runs from 0 to
		// the top.
		wind.transform.localPosition = new Vector3(0, height / 2, 0);
		BoxCollider2D area = wind.GetComponent<BoxCollider2D>();
		area.size = new Vector2(10, height);
		area.isTrigger = true;
		wind.forceDurations = new[] { new Wind.ForceDuration(0.5f, 3), new Wind.ForceDuration(-0.5f, 3) };
		wind.dustParticles = WindParticles("Dust", wind.transform);
		wind.leafParticles = WindParticles("Leaves", wind.transform);
		wind.advancedAudioSource = AdvancedSound("Wind Sound", wind.transform, "Wind");
	}

	private static ParticleSystem WindParticles(string name, Transform wind)
	{
		ParticleSystem particles = Particles(name, wind);
		// The emitter is placed at x 4, and its particles get an x velocity of 1 to 2.
		particles.transform.localPosition = new Vector3(4, 0, 0);
		var velocity = particles.velocityOverLifetime;
		velocity.x = new ParticleSystem.MinMaxCurve(1, 2);
		return particles;
	}

	private static void Waterfall(Transform level)
	{
		Waterfall waterfall = Create<Waterfall>("Waterfall", level);
		waterfall.gameObject.AddComponent<MeshRenderer>().sharedMaterial = GamePrefab.WaterfallMaterial;
		Transform front = Create("Front Clouds", waterfall.transform).transform;
		front.localPosition = new Vector3(0, 0, -1);
		Transform back = Create("Back Clouds", waterfall.transform).transform;
		back.localPosition = new Vector3(0, 0, 1);
		waterfall.Set("frontCloudsPosition", front).Set("backCloudsPosition", back);
	}
}
