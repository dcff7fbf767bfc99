/*
 * Builds the Game prefab once, along with the prefabs it points to, and makes the levels list and
 * the materials they share. The Game prefab is built lazily, on the first read of Prefab. Build
 * adds the Game component, then one child per manager, and hands each its settings, pools, audio,
 * characters, shop items and achievements. Every sub-prefab goes through Cached, so a name that
 * has been built once is never built again. The same material instances are reused by
 * ColorsManager, the rock and waterfall renderers and the level scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using static SceneBuilder;

/// <summary>
/// The Game prefab, with every manager that Game looks up, and the assets and prefabs it refers to:
/// the characters, the pooled objects, the lines and the levels list
/// </summary>
public static class GamePrefab
{
	/// <summary>
	/// Null until Prefab is first read.
	/// </summary>
	private static GameObject prefab;
	/// <summary>
	/// One cache, keyed only by name, holds every kind of sub-prefab: characters, effects, lines
	/// and the rest. A new prefab whose name matches an old one, such as a Line called "Flower",
	/// gets the old prefab.
	/// </summary>
	private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// LevelScene alternates these two between middle rocks and gives one to each side rock.
	/// </summary>
	public static readonly Material[] RockMaterials = { new Material("Rock"), new Material("Rock Dark") };
	public static readonly Material LightRockMaterial = new Material("Light Rock");
	public static readonly Material RockLineMaterial = new Material("Rock Line");
	public static readonly Material IceMaterial = new Material("Ice");
	public static readonly Material DarkIceMaterial = new Material("Dark Ice");
	public static readonly Material IceSideMaterial = new Material("Ice Side");
	public static readonly Material WaterfallMaterial = new Material("Waterfall");

	public static readonly string[] CharacterNames = { "Sarna", "Kruk", "Tur", "Wilk" };

	public static GameObject Prefab
	{
		// The ?? builds the prefab on the first read only and keeps it in prefab for every later
		// read.
		get { return prefab ?? (prefab = GameObject.Prefab("Game", Build)); }
	}

	/// <summary>
	/// On a miss, builds the prefab and stores it under name; on a hit, build is ignored and the
	/// stored prefab is returned.
	/// </summary>
	private static GameObject Cached(string name, System.Action<GameObject> build)
	{
		if (!prefabs.TryGetValue(name, out GameObject cached))
		{
			prefabs[name] = cached = GameObject.Prefab(name, build);
		}
		return cached;
	}

	/// <summary>
	/// The levels: at least two of each type that repeats
	/// </summary>
	public static LevelsList CreateLevelsList()
	{
		// Each call makes a new instance. A level's difficulty sets its scene's size, stars and
		// bats in LevelScene.Build: for example, Normal C at 50 gets 12 rows, 2 stars and bats.
		LevelsList list = ScriptableObject.CreateInstance<LevelsList>();
		list.tutorialLevels = Levels(("Tutorial", 0));
		list.startLevels = Levels(("Start A", 0), ("Start B", 5));
		list.normalLevels = Levels(("Normal A", 0), ("Normal B", 20), ("Normal C", 50), ("Normal D", 80));
		list.challengeLevels = Levels(("Challenge A", 30), ("Challenge B", 60), ("Challenge C", 90));
		list.rewardLevels = Levels(("Reward A", 10), ("Reward B", 50));
		return list;
	}

	/// <summary>
	/// Turns (name, difficulty) pairs into LevelInfo entries with empty tags, in the order given.
	/// </summary>
	private static List<LevelInfo> Levels(params (string name, int difficulty)[] levels)
	{
		var result = new List<LevelInfo>();
		foreach ((string name, int difficulty) in levels)
		{
			result.Add(new LevelInfo { name = name, difficulty = difficulty, tags = string.Empty });
		}
		return result;
	}

	private static void Build(GameObject root)
	{
		root.AddComponent<Game>();
		Transform game = root.transform;

		Create<GameController>("GameController", game);

		Create<InputManager>("InputManager", game)
			.Set("viewportArea", new InputManager.ViewportArea(0, 0, 0.1f, 0))
			.Set("leftExcludedArea", new InputManager.ViewportArea(0, 0.75f, 0.8f, 0))
			.Set("rightExcludedArea", new InputManager.ViewportArea(0.75f, 0, 0.8f, 0));

		// Level keeps startLevels and maxLevels and gets its own levels list. LevelPositioner gets
		// the same waterfall material instance that LevelScene puts on waterfalls.
		LevelManager level = Create<LevelManager>("Level", game).Set("startLevels", 2).Set("maxLevels", 3);
		level.GetComponent<LevelsProvider>().levelsList = CreateLevelsList();
		level.gameObject.AddComponent<LevelPositioner>().Set("offsetableMaterials", new[] { WaterfallMaterial });

		Create<Settings>("Settings", game);
		Create<Round>("Round", game);
		BuildFactory(game);
		Create<ReportingManager>("Reporting", game);

		// The background-line and height-line managers are children of Effects, not of Game.
		Transform effects = Create<EffectsManager>("Effects", game).transform;
		Create<BackgroundLinesManager>("BackgroundLines", effects)
			.Set("backgroundLines", new List<GameObject> { BackgroundLines("Background Lines A"), BackgroundLines("Background Lines B") });
		Create<HeightLinesManager>("HeightLines", effects)
			.Set("bestHeightPrefab", Line("Best Height Line")).Set("lastHeightPrefab", Line("Last Height Line"))
			.Set("minHeight", 10f).Set("minDistance", 5f);

		BuildAudio(game);
		BuildProfile(game);
		Create<EconomyManager>("Economy", game).Set("a", 0.003f);
		Create<NavigationManager>("Navigation", game);
		Create<ColorsManager>("Colors", game)
			.Set("rockMaterials", RockMaterials).Set("lightRockMaterial", LightRockMaterial).Set("rockLineMaterial", RockLineMaterial)
			.Set("iceMaterial", IceMaterial).Set("darkIceMaterial", DarkIceMaterial).Set("iceSideMaterial", IceSideMaterial)
			.Set("waterfallMaterial", WaterfallMaterial);
		Create<SocialController>("Social", game);
		BuildShop(game);
		Create<LeaderboardsController>("Leaderboards", game).androidLeaderboardId = "leaderboard_best_score";
		BuildAchievements(game);
		Create<AdsManager>("Ads", game)
			.Set("androidAdMobId", "admob-interstitial").Set("androidAdMobRewardedId", "admob-rewarded");
		Create<IdleManager>("Idle", game).Set("idleResetTime", 120f).Set("checkInterval", 5f);
	}

	private static void BuildFactory(Transform game)
	{
		// Each pool is a child of Factory and is also set on the Factory component, so the
		// component reaches the pools through its fields.
		Transform factory = Create<Factory>("Factory", game).transform;
		factory.GetComponent<Factory>()
			.Set("starPool", Pool<StarPool, Star>("StarPool", factory, StarPrefab(), 10))
			.Set("flowerPool", Pool<FlowerPool, Flower>("FlowerPool", factory, LevelFlower(), 5))
			.Set("jumpIndicatorPool", Pool<JumpIndicatorPool, JumpIndicator>("JumpIndicatorPool", factory, JumpIndicator(), 3))
			.Set("waterfallFrontCloudsPool", Pool<ParticleSystemPool, PooledParticleSystem>("WaterfallFrontCloudsPool", factory, Effect("Front Clouds"), 3))
			.Set("waterfallBackCloudsPool", Pool<ParticleSystemPool, PooledParticleSystem>("WaterfallBackCloudsPool", factory, Effect("Back Clouds"), 3))
			.Set("starCollectedEffectPool", Pool<ParticleSystemPool, PooledParticleSystem>("StarCollectedEffectPool", factory, Effect("Star Collected"), 2))
			.Set("flowerCollectedEffectPool", Pool<ParticleSystemPool, PooledParticleSystem>("FlowerCollectedEffectPool", factory, Effect("Flower Collected"), 2));
	}

	/// <summary>
	/// Makes a P under factory and gives it the T component of the pooled prefab plus its start
	/// count. If that prefab has no T, GetComponent leaves prefab null.
	/// </summary>
	private static P Pool<P, T>(string name, Transform factory, GameObject pooled, int startCount) where P : ObjectPool<T> where T : Component
	{
		P pool = Create<P>(name, factory);
		pool.prefab = pooled.GetComponent<T>();
		pool.startCount = startCount;
		return pool;
	}

	public static GameObject StarPrefab()
	{
		// The Rigidbody2D is fetched from the Star, not added here, and is made kinematic; the
		// trigger circle has radius 0.3.
		return Cached("Star", go => {
			SpriteRenderer(go, "Firefly");
			go.AddComponent<Star>().GetComponent<Rigidbody2D>().isKinematic = true;
			CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
			collider.radius = 0.3f;
			collider.isTrigger = true;
			Create<RandomOscillationMover>("Glow", go.transform).distance = new FloatRange(0, 0.1f);
		});
	}

	private static GameObject LevelFlower()
	{
		// Flower sets up the body, and the trigger circle gets the star's radius of 0.3.
		return Cached("Flower", go => {
			Flower(go);
			CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
			collider.radius = 0.3f;
			collider.isTrigger = true;
		});
	}

	private static GameObject JumpIndicator()
	{
		return Cached("JumpIndicator", go => go.AddComponent<JumpIndicator>().Set("spriteRenderer", SpriteRenderer(go, "Jump Indicator")));
	}

	private static GameObject Effect(string name)
	{
		// Keyed by effect name, so the two cloud effects and the two collected effects each get
		// their own prefab.
		return Cached(name, go => go.AddComponent<PooledParticleSystem>());
	}

	private static GameObject Line(string name)
	{
		return Cached(name, go => SpriteRenderer(go, name));
	}

	private static GameObject BackgroundLines(string name)
	{
		return Cached(name, go => {
			// The same RockLineMaterial instance that ColorsManager is given.
			go.AddComponent<MeshRenderer>().sharedMaterial = RockLineMaterial;
			go.AddComponent<BackgroundLines>().Set("height", 20f);
		});
	}

	private static void BuildAudio(Transform game)
	{
		AudioController audio = Create<AudioController>("Audio", game);
		Transform t = audio.transform;
		// Both snapshots are made on this one mixer.
		var mixer = new AudioMixer("Master");

		audio.Set("mixer", mixer)
			.Set("normalSnapshot", new AudioMixerSnapshot(mixer, "Normal"))
			.Set("pausedSnapshot", new AudioMixerSnapshot(mixer, "Paused"))
			.Set("musicAudioSource", AdvancedSound("Music", t))
			.Set("menuMusicAudioClips", new List<AudioClip> { new AudioClip("Menu Theme") })
			.Set("gameMusicAudioClips", new List<AudioClip> { new AudioClip("Waterfall Theme"), new AudioClip("Night Theme") })
			.Set("starAudioClips", new[] { new AudioClip("Star 1"), new AudioClip("Star 2") })
			.Set("starAudioSource", Sound("Star", t))
			.Set("starPitchVariation", 0.1f).Set("starPitchVariationTime", 0.5f).Set("starMinDelay", 0.05f)
			.Set("flowerAudioSource", Sound("Flower", t, "Flower Collected"))
			.Set("batsAudioSource", Sound("Bats", t))
			.Set("clickAudioSource", Sound("Click", t, "Click"))
			.Set("flowerBloomAudioSource", Sound("Flower Bloom", t, "Flower Bloom"))
			.Set("fallingRocksAudioSource", Sound("Falling Rocks", t))
			.Set("magnetActivationAudioSource", Sound("Magnet", t, "Magnet Activation"))
			.Set("powerJumpWindAudioSource", AdvancedSound("Power Jump Wind", t, "Power Jump Wind"))
			.Set("fallingRocksAudioClips", new[] { new AudioClip("Falling Rocks") })
			.Set("batsAudioClips", new[] { new AudioClip("Bats") });
	}

	private static void BuildProfile(Transform game)
	{
		ProfileManager profile = Create<ProfileManager>("Profile", game);
		var characters = new List<PlayerCharacterInfo>();
		// Characters are made in CharacterNames order, so a character's index is its place in that
		// array.
		for (int i = 0; i < CharacterNames.Length; i++)
		{
			characters.Add(Character(i));
		}
		profile.Set("cloudSave", Create<CloudSaveManager>("CloudSave", profile.transform)).Set("characters", characters);
	}

	private static PlayerCharacterInfo Character(int index)
	{
		string name = CharacterNames[index];
		// Spreads the characters' tints 0.25 apart: indexes 0 to 3 give 0, 0.25, 0.5 and 0.75.
		float hue = index * 0.25f;
		PlayerCharacterInfo info = ScriptableObject.CreateInstance<PlayerCharacterInfo>();
		info.name = name;
		info.prefab = CharacterPrefab(name);
		// Cached under name + " Menu Animation", separate from the character prefab, which is
		// cached under the bare name.
		info.menuAnimation = Cached(name + " Menu Animation", go => {
			go.AddComponent<RectTransform>();
			Animator(Image(name, go.transform).gameObject, ("Idle", Clip(name + " Idle", 1f)));
		});
		info.bigImage = Sprite(name + " Big");
		// One power-up flag per index: Kruk (1) gets cheaper jumps, Tur (2) a cheaper magnet and
		// Wilk (3) flowers for fireflies. Sarna (0) gets none.
		info.cheaperJumpPowerUp = index == 1;
		info.cheaperMagnetPowerUp = index == 2;
		info.flowersForFirefliesPowerUp = index == 3;
		// Each color shifts one channel by hue. For example, Tur (hue 0.5) gets a (0.5, 0.2, 0.4)
		// background and ice of (0.7, 0.9, 0.5).
		info.colors = new PlayerCharacterInfo.ColorsConfiguration {
			backgroundMaterial = new Material(name + " Background") { color = new Color(hue, 0.2f, 0.4f) },
			rockColor = new Color(0.3f, 0.3f + hue, 0.3f),
			lightRockColor = new Color(0.5f, 0.5f + hue, 0.5f),
			rockLineColor = new Color(0.2f, 0.2f, 0.2f + hue),
			iceColor = new Color(0.7f, 0.9f, 1f - hue),
			iceOverlayColor = new Color(0.8f, 1f, 1f - hue),
			iceSideColor = new Color(0.6f, 0.8f, 1f - hue),
			darkIceColor = new Color(0.4f, 0.6f, 0.8f - hue),
			waterfallColor = new Color(0.3f, 0.5f + hue, 0.9f),
			waterfallOverlayColor = new Color(0.9f, 0.9f, 1f - hue),
			indicatorRockColor = new Color(1f, 0.8f - hue, 0.4f),
			indicatorIceColor = new Color(0.5f, 0.9f - hue, 1f)
		};
		return info;
	}

	/// <summary>
	/// A character's player: its body, its jump, its magnet and its power jump
	/// </summary>
	public static GameObject CharacterPrefab(string name)
	{
		// Built once per character name; a second call with the same name returns the first
		// prefab.
		return Cached(name, go => {
			go.transform.position = new Vector3(0, 0.3f, 0);
			SpriteRenderer(go, name);
			go.AddComponent<Rigidbody2D>().gravityScale = 2f;
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);

			PlayerMovement movement = go.AddComponent<PlayerMovement>();
			// Layer masks with one bit per layer. LevelScene puts rocks on ROCKS_LAYER and ice on
			// ICE_LAYER, and these bits pick those layers out.
			movement.rockLayer = 1 << ROCKS_LAYER;
			movement.iceLayer = 1 << ICE_LAYER;
			movement.jumpPosition = new Vector2(0, -0.35f);
			movement.jumpPositionRadius = 0.3f;
			movement.jumpVelocity = new Vector2(4.5f, 9.5f);
			movement.shortJumpGravityMultiplier = 2.2f;
			movement.longJumpDelay = 0.1f;
			movement.nextInputDelay = 0.05f;

			// The marker starts inactive and is handed to Player.
			GameObject marker = Create("Revive Position", go.transform);
			SpriteRenderer(marker, "Revive Position");
			marker.SetActive(false);
			go.AddComponent<Player>().Set("revivePositionMarker", marker);
			go.AddComponent<JumpPowerUp>().Set("effect", Particles("Power Jump Effect", go.transform));

			// The magnet's trigger field has radius 3 and starts disabled, so it catches nothing
			// until something enables it.
			StarMagnet magnet = Create<StarMagnet>("Magnet", go.transform);
			CircleCollider2D field = magnet.gameObject.AddComponent<CircleCollider2D>();
			field.radius = 3f;
			field.isTrigger = true;
			field.enabled = false;
			magnet.Set("particleSystem", Particles("Magnet Effect", magnet.transform)).Set("force", 30f);
		});
	}

	private static void BuildShop(Transform game)
	{
		// Three consumable flower packs plus one non-consumable remove-ads item.
		Create<ShopManager>("Shop", game)
			.Set("flowersPacks", new List<ShopManager.FlowersPack> {
				FlowersPack(0.99f, 50, "50 flowers", "flowers_50"),
				FlowersPack(1.99f, 150, "150 flowers", "flowers_150"),
				FlowersPack(4.99f, 500, "500 flowers", "flowers_500")
			})
			.Set("removeAdsPrice", 1.99f).Set("removeAdsDescription", "Remove ads")
			.Set("removeAdsInfo", ShopInfo("remove_ads", false));
	}

	private static ShopManager.FlowersPack FlowersPack(float price, int flowers, string description, string id)
	{
		return new ShopManager.FlowersPack { price = price, numFlowers = flowers, description = description, info = ShopInfo(id, true) };
	}

	/// <summary>
	/// Derives every store id from one id. For example, "flowers_150" is used as is for the id and
	/// the App Store id, and with the bundle prefix in front for the Google Play id.
	/// </summary>
	private static ShopItem.ShopInfo ShopInfo(string id, bool consumable)
	{
		return new ShopItem.ShopInfo().Set("id", id).Set("googlePlayId", "com.cylevel.fernflower." + id)
			.Set("appStoreId", id).Set("consumable", consumable);
	}

	private static void BuildAchievements(Transform game)
	{
		Transform t = Create<AchievementsController>("Achievements", game).transform;
		// "Kruk 5" uses characterId 1, which is Kruk's index in CharacterNames.
		Achievement[] achievements = {
			Create<RoundHeightAchievement>("Height 100", t).Set("id", "achievement_height_100").Set("height", 100),
			Create<RoundStarsAchievement>("Fireflies 10", t).Set("id", "achievement_fireflies_10").Set("numStars", 10),
			Create<RoundPointsAchievement>("Points 300", t).Set("id", "achievement_points_300").Set("numPoints", 300),
			Create<RoundFlowersAchievement>("Flowers 3", t).Set("id", "achievement_flowers_3").Set("numFlowers", 3),
			Create<TotalHeightAchievement>("Total Height 1000", t).Set("id", "achievement_total_height_1000").Set("height", 1000),
			Create<TotalStarsAchievement>("Total Fireflies 100", t).Set("id", "achievement_total_fireflies_100").Set("numStars", 100),
			Create<TotalFlowersAchievement>("Total Flowers 100", t).Set("id", "achievement_total_flowers_100").Set("numFlowers", 100),
			Create<SubsequentRoundsPointsAchievement>("Rounds 3x50", t).Set("id", "achievement_rounds_3x50").Set("numPoints", 50).Set("numGames", 3),
			Create<SubsequentDaysPlayedAchievement>("Days 3", t).Set("id", "achievement_days_3").Set("days", 3),
			Create<PlayedAsCharacterAchievement>("Kruk 5", t).Set("id", "achievement_kruk_5").Set("characterId", 1).Set("numGames", 5),
			Create<BatsAchievement>("Bats 10", t).Set("id", "achievement_bats_10").Set("numBats", 10)
		};
		// The controller gets the achievements in this array's order.
		t.GetComponent<AchievementsController>().Set("achievements", achievements);
	}
}
