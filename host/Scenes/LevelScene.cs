using System.Collections.Generic;
using UnityEngine;

// Builder for the level scene "s1_lvl_megashapes" (loaded on top of the menu): level logic, cameras, terrain,
// item generation, parallax and the level UI with every panel the level states list.
public static class LevelScene
{
	public static void Create()
	{
		// Created first: Start runs in creation order, and the item generator's Start needs the level's state machine.
		GameObject logic = Build.Root("level_logic");
		LevelController level = logic.AddComponent<LevelController>();
		GameObject prefabs = Build.Prefab("level_prefabs");

		LevelStateLaunchController launch = LaunchController(logic, Lemming(prefabs));
		level.levelStateLaunchController = launch;
		level.levelStateFlightController = Build.Add<LevelStateFlightController>(logic, "level_state_flight");
		// No moods: a mood is applied on entering the launch, before the terrain is set up, and
		// EndlessTerrain.AllTerrainParts throws before Initialize.
		level.moodSettings = Build.Comp<MoodSettingHolder>(Build.Child(logic, "mood_settings"));
		level.parallaxLayers = new List<ParallaxLayer>();
		ParallaxLayer hills = new ParallaxLayer();
		hills.name = "hills";
		hills.partLength = 100f;
		hills.nrPartsVisible = 3;
		hills.startPoint = new Vector3(0f, 0f, 60f);
		hills.movingSpeed = 0.5f;
		hills.prefab = Build.Child(prefabs, "parallax_hills");
		hills.prefab.AddComponent<MeshRenderer>();
		level.parallaxLayers.Add(hills);
		HighscoreBalloonManager balloons = Build.Add<HighscoreBalloonManager>(logic, "highscore_balloon_manager");
		balloons.prefabHighscoreBalloon = Build.Comp<HighscoreBalloon>(Build.Child(prefabs, "highscore_balloon")).gameObject;
		level.highscoreBalloonManager = balloons;

		GameObject cameras = Build.Child(logic, "level_cameras");
		cameras.AddComponent<CameraController>();
		Build.Comp<CameraLevelFixedHeight>(Camera(cameras, "camera_level", new Vector3(0f, 7f, -25f)));
		CameraMenuMain menuCamera = Camera(cameras, "camera_menu", new Vector3(-10f, 5f, -20f)).AddComponent<CameraMenuMain>();
		menuCamera.rotationCenterPos = Build.Child(cameras, "menu_rotation_center").transform;
		menuCamera.rotationCenterPos.position = new Vector3(0f, 2f, 0f);
		Camera(cameras, "camera_menu_fade_in", new Vector3(0f, 5f, -15f));
		Camera(cameras, "camera_transition_helper", Vector3.zero);

		Build.Add<GhostPlayer>(logic, "ghost_player").ghostCharacterPrefab = Build.Comp<GhostLemming>(Build.Child(prefabs, "ghost_lemming"));
		TutorialManager tutorial = Build.Comp<TutorialManager>(Build.Child(logic, "tutorial_manager"));
		tutorial.lowFuelLesson.lessonId = "LowFuel";

		// The level's assets: lights and terrain parts 256 long whose top is at y = 0.
		GameObject assets = Build.Root("level");
		Build.Comp<LevelAssetsController>(assets);
		GameObject terrain = Build.Child(assets, "terrain");
		for (int i = 0; i < 3; i++)
		{
			GameObject part = Build.Child(terrain, "terrain_0" + i);
			part.transform.position = new Vector3(256f * i, 0f, 0f);
			part.tag = "Terrain";
			BoxCollider box = part.AddComponent<BoxCollider>();
			box.center = new Vector3(128f, -5f, 0f);
			box.size = new Vector3(256f, 10f, 40f);
			Build.Add<MeshRenderer>(part, "terrain_top");
			Build.Add<MeshRenderer>(part, "terrain_wall");
		}

		ItemGenerator generator = Items(Build.Child(Build.Root("level_design"), "item_generator"), prefabs);
		ItemPoolManager pool = Build.Add<ItemPoolManager>(logic, "item_pool_manager");
		pool.poolPregeneratePrefabs = new List<PoolPregeneratePrefab>();
		foreach (GameObject prefab in new[] { generator.itemPrefabs[0], generator.coinPrefab })
		{
			PoolPregeneratePrefab entry = new PoolPregeneratePrefab();
			entry.poolableItemPrefab = prefab.GetComponent<AbstractPoolableItem>();
			entry.numPregeneratedItems = 10;
			pool.poolPregeneratePrefabs.Add(entry);
		}

		LevelUi.Create();
	}

	static GameObject Camera(GameObject parent, string name, Vector3 position)
	{
		GameObject go = Build.Child(parent, name);
		go.transform.position = position;
		go.AddComponent<Camera>();
		return go;
	}

	// The catapult: where the lemming is placed and the reference object whose launch clip fires the launch events.
	static LevelStateLaunchController LaunchController(GameObject logic, GameObject lemming)
	{
		LevelStateLaunchController launch = Build.Add<LevelStateLaunchController>(logic, "level_state_launch");
		launch.lemmingStandard = lemming;
		launch.launchTreePoint = Build.Child(launch.gameObject, "launch_tree_point").transform;
		launch.launchTreePoint.position = new Vector3(0f, 2f, 0f);
		launch.launchAnchorPoint = Build.Child(launch.gameObject, "launch_anchor_point").transform;
		launch.launchAnchorPoint.position = new Vector3(0f, 2f, 0f);
		GameObject reference = Build.Child(launch.gameObject, "lemming_launch_anim_ref");
		reference.transform.position = new Vector3(0f, 2f, 0f);
		reference.AddComponent<MeshRenderer>();
		Animation animation = reference.AddComponent<Animation>();
		animation.playAutomatically = false;
		Build.Clip(animation, "launch", 2f, "OnAnimationStarted@0", "OnRocketStarted@1", "OnAnimationFinished@2");
		reference.AddComponent<LevelStateLaunchLemmingAnimation>().launchController = launch;
		launch.lemmingLaunchAnimRefObject = reference;
		return launch;
	}

	// The lemming prefab: body, collider tagged Lemming, behaviour, time machine, trail, shield and rocket.
	static GameObject Lemming(GameObject prefabs)
	{
		GameObject lemming = Build.Child(prefabs, "lemming_standard");
		lemming.tag = "Lemming";
		lemming.AddComponent<Rigidbody>();
		lemming.AddComponent<SphereCollider>();
		lemming.AddComponent<TrailRenderer>();
		LemmingBaseBehavior behavior = Build.Comp<LemmingBaseBehavior>(lemming);
		behavior.fuelLostPerSecond = 0.1f;            // a full tank lasts 10 s, 4 s while steering
		behavior.fuelLostPerSecondSteering = 0.25f;
		lemming.AddComponent<ForetimeStorage>();
		lemming.AddComponent<TimeMachine>();
		lemming.AddComponent<LemmingTrailColorizer>();
		Build.Child(lemming, "shield");
		Build.Add<MeshRenderer>(lemming, "lemming_body").gameObject.AddComponent<LemmingMaterial>();
		RocketSimpleController rocket = Build.Comp<RocketSimpleController>(Build.Child(lemming, "rocket"));
		rocket.fuelTank.AddComponent<MeshRenderer>();
		rocket.gameObject.AddComponent<BoxCollider>().enabled = false;
		return lemming;
	}

	// Item generation: one section whose text is a run of jump pads (j), fuel refills (f) and coins (c), and the shape
	// "generation_shape_identity" (one part at the origin).
	static ItemGenerator Items(GameObject go, GameObject prefabs)
	{
		ItemGenerator generator = go.AddComponent<ItemGenerator>();
		generator.generateAheadDistance = 24f;

		GameObject pad = Build.Child(prefabs, "jumppad_simple");
		pad.AddComponent<BoxCollider>().isTrigger = true;
		JumpPad jumpPad = Build.Comp<JumpPad>(pad);
		jumpPad.lemmingExitVelocity = new Vector3(10f, 10f, 0f);
		jumpPad.fuel = 0f;
		jumpPad.lemmingCollider = Build.Child(pad, "lemming_collider").AddComponent<BoxCollider>();
		Build.Clip(pad.AddComponent<Animation>(), "bump_jumppad", 0.5f);
		pad.AddComponent<PoolableJumppadSimple>().jumpPad = jumpPad;
		Build.Add<MeshRenderer>(pad, "mesh");

		GameObject fuel = Build.Child(prefabs, "fuel_refill");
		fuel.AddComponent<SphereCollider>().isTrigger = true;
		LemmingFuelRefill refill = Build.Comp<LemmingFuelRefill>(fuel);
		refill.lemmingExitVelocity = new Vector3(12f, 6f, 0f);
		refill.hideWhenCollected = true;
		refill.fuel = 0.25f;
		Build.Add<MeshRenderer>(fuel, "mesh");

		GameObject coin = Build.Child(prefabs, "coin");
		coin.AddComponent<SphereCollider>().isTrigger = true;
		coin.AddComponent<Rigidbody>().isKinematic = true;
		coin.AddComponent<MeshRenderer>();
		coin.AddComponent<EnableRigidbodyDelayed>();
		CoinMagnetCoinScript coinScript = Build.Comp<CoinMagnetCoinScript>(coin);
		coinScript.coinMeshRenderer = coin.GetComponent<MeshRenderer>();
		coinScript.mainRenderer = coinScript.coinMeshRenderer;
		coin.AddComponent<PoolableCoinGeneric>().followerComponent = coinScript;

		GameObject shape = Build.Child(prefabs, "generation_shape_identity");
		Build.Child(shape, "part");

		generator.itemPrefabs = new List<GameObject> { pad, fuel, coin };
		generator.shapePrefabs = new List<GameObject> { shape };
		generator.coinPrefab = coin;

		generator.itemToTextDictionary = go.AddComponent<ItemToTextDictionary>();
		generator.itemToTextDictionary.prefabToCharacterMap = new[] { new PrefabCharacterPair(pad, "j"), new PrefabCharacterPair(fuel, "f"), new PrefabCharacterPair(coin, "c") };

		ItemConfigurationPoolMono configs = Build.Add<ItemConfigurationPoolMono>(go, "item_configurations");
		configs.itemConfigurationPool = new ItemConfigurationPool();
		configs.itemConfigurationPool.itemConfigurations = new List<ItemConfiguration> { Config("jumppad_simple", 0f, 0f, true), Config("fuel_refill", 3f, 8f, false), Config("coin", 1f, 6f, false) };
		LevelSectionDefinitionEddington section = new LevelSectionDefinitionEddington();
		section.itemConfigPool = configs;
		section.sectionDistance = 100000f;
		section.levelSectionDefinitionEddingtonParams = Build.Add<LevelSectionDefinitionEddingtonParams>(go, "section_meadow");
		section.levelSectionDefinitionEddingtonParams.eddingtonInputString = "jcjfcjfjcjfcjjcfjcfjc";
		section.levelSectionDefinitionEddingtonParams.order = 2;
		generator.levelSectionDefinitionEddington = new List<LevelSectionDefinitionEddington> { section };
		return Build.Fill(generator);
	}

	static ItemConfiguration Config(string prefabName, float minHeight, float maxHeight, bool onGround)
	{
		ItemConfiguration c = new ItemConfiguration();
		c.prefabName = prefabName;
		c.minForwardDistance = 8f;
		c.maxForwardDistance = 16f;
		c.minDistanceToGround = minHeight;
		c.maxDistanceToGround = maxHeight;
		c.isGroundElement = onGround;
		c.alignRotationToGround = onGround;
		return c;
	}
}
