/*
 * Builds the level scene from code and then calls LevelUi.Create. The logic root gets the
 * LevelController and its launch, flight, mood, parallax, balloon, camera, ghost and tutorial
 * parts. A second root holds three terrain boxes, and a third holds the item generator. Every
 * template the scene needs (lemming, ghost lemming, balloons, parallax part, items, shape) is a
 * child of one prefab holder made by Build.Prefab, and the scene's fields point at those children.
 * Items must run before the pool is filled, because the pool reads generator.itemPrefabs[0] and
 * generator.coinPrefab.
 */
using System.Collections.Generic;
using UnityEngine;

// Builder for the level scene "s1_lvl_megashapes" (loaded on top of the menu): level logic,
// cameras, terrain, item generation, parallax and the level UI with every panel the level states
// list.
public static class LevelScene
{
	public static void Create()
	{
		// Created first: Start runs in creation order, and the item generator's Start needs the
		// level's state machine.
		GameObject logic = Build.Root("level_logic");
		LevelController level = logic.AddComponent<LevelController>();
		// Holds every template built below; as a Build.Prefab it stays outside the scene and is
		// never updated.
		GameObject prefabs = Build.Prefab("level_prefabs");

		// The lemming prefab is built first so the launch controller can receive it as
		// lemmingStandard.
		LevelStateLaunchController launch = LaunchController(logic, Lemming(prefabs));
		level.levelStateLaunchController = launch;
		level.levelStateFlightController = Build.Add<LevelStateFlightController>(logic, "level_state_flight");
		// Two moods, one drawn at each launch: a skybox and the terrain's top and wall materials
		// (blank placeholders).
		level.moodSettings = Build.Comp<MoodSettingHolder>(Build.Child(logic, "mood_settings"));
		// The list Add writes to is non-null here because Build.Comp runs Fill, which creates any
		// unset public List field.
		foreach (string name in new[] { "day", "dusk" })
		{
			MoodSetting mood = new MoodSetting();
			mood.moodName = name;
			mood.materialSkyBox = Material("sky_" + name);
			mood.materialTerrainTop = Material("terrain_top_" + name);
			mood.materialTerrainWall = Material("terrain_wall_" + name);
			level.moodSettings.moodSettings.Add(mood);
		}
		// One layer: three 100-long parts keep 300 units of hills visible, starting 60 behind the
		// play plane (z = 60).
		level.parallaxLayers = new List<ParallaxLayer>();
		ParallaxLayer hills = new ParallaxLayer();
		hills.name = "hills";
		hills.partLength = 100f;
		hills.nrPartsVisible = 3;
		hills.startPoint = new Vector3(0f, 0f, 60f);
		hills.movingSpeed = 0.5f;
		// The part is a blank object under the prefab holder with only a MeshRenderer.
		hills.prefab = Build.Child(prefabs, "parallax_hills");
		hills.prefab.AddComponent<MeshRenderer>();
		level.parallaxLayers.Add(hills);
		HighscoreBalloonManager balloons = Build.Add<HighscoreBalloonManager>(logic, "highscore_balloon_manager");
		balloons.prefabHighscoreBalloon = Build.Comp<HighscoreBalloon>(Build.Child(prefabs, "highscore_balloon")).gameObject;
		level.highscoreBalloonManager = balloons;

		GameObject cameras = Build.Child(logic, "level_cameras");
		cameras.AddComponent<CameraController>();
		// The cameras are set by world position; only camera_level gets the fixed-height
		// behaviour, and the last two are bare cameras.
		Build.Comp<CameraLevelFixedHeight>(Camera(cameras, "camera_level", new Vector3(0f, 7f, -25f)));
		CameraMenuMain menuCamera = Camera(cameras, "camera_menu", new Vector3(-10f, 5f, -20f)).AddComponent<CameraMenuMain>();
		// The menu camera's rotation center is a sibling at (0, 2, 0), the same height as the
		// catapult points.
		menuCamera.rotationCenterPos = Build.Child(cameras, "menu_rotation_center").transform;
		menuCamera.rotationCenterPos.position = new Vector3(0f, 2f, 0f);
		Camera(cameras, "camera_menu_fade_in", new Vector3(0f, 5f, -15f));
		Camera(cameras, "camera_transition_helper", Vector3.zero);

		// The field receives the GhostLemming component, not its GameObject.
		Build.Add<GhostPlayer>(logic, "ghost_player").ghostCharacterPrefab = Build.Comp<GhostLemming>(Build.Child(prefabs, "ghost_lemming"));
		TutorialManager tutorial = Build.Comp<TutorialManager>(Build.Child(logic, "tutorial_manager"));
		tutorial.lowFuelLesson.lessonId = "LowFuel";

		// The level's assets: lights and terrain parts 256 long whose top is at y = 0.
		GameObject assets = Build.Root("level");
		Build.Comp<LevelAssetsController>(assets);
		GameObject terrain = Build.Child(assets, "terrain");
		// Parts at x = 0, 256 and 512; each box is centered at (128, -5) and is 256 × 10 × 40, so
		// terrain_02 spans x 512 to 768, y -10 to 0 and z -20 to 20.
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
		// Ten each of items[0] (jumppad_simple) and the coin are pregenerated; GetComponent finds
		// the Poolable component Items added to them.
		ItemPoolManager pool = Build.Add<ItemPoolManager>(logic, "item_pool_manager");
		pool.poolPregeneratePrefabs = new List<PoolPregeneratePrefab>();
		foreach (GameObject prefab in new[] { generator.itemPrefabs[0], generator.coinPrefab })
		{
			PoolPregeneratePrefab entry = new PoolPregeneratePrefab();
			entry.poolableItemPrefab = prefab.GetComponent<AbstractPoolableItem>();
			entry.numPregeneratedItems = 10;
			pool.poolPregeneratePrefabs.Add(entry);
		}

		// The UI is built last, after every level object exists.
		LevelUi.Create();
	}

	static Material Material(string name)
	{
		// Every mood material shares the Diffuse shader and differs only by name.
		Material material = new Material(Shader.Find("Diffuse"));
		material.name = name;
		return material;
	}

	static GameObject Camera(GameObject parent, string name, Vector3 position)
	{
		// The position is set before the Camera is added; as a world position it ignores the
		// parent's placement.
		GameObject go = Build.Child(parent, name);
		go.transform.position = position;
		go.AddComponent<Camera>();
		return go;
	}

	// The catapult: where the lemming is placed and the reference object whose launch clip fires
	// the launch events.
	static LevelStateLaunchController LaunchController(GameObject logic, GameObject lemming)
	{
		LevelStateLaunchController launch = Build.Add<LevelStateLaunchController>(logic, "level_state_launch");
		launch.lemmingStandard = lemming;
		// The tree point and the anchor point both sit at (0, 2, 0), where the lemming starts.
		launch.launchTreePoint = Build.Child(launch.gameObject, "launch_tree_point").transform;
		launch.launchTreePoint.position = new Vector3(0f, 2f, 0f);
		launch.launchAnchorPoint = Build.Child(launch.gameObject, "launch_anchor_point").transform;
		launch.launchAnchorPoint.position = new Vector3(0f, 2f, 0f);
		GameObject reference = Build.Child(launch.gameObject, "lemming_launch_anim_ref");
		reference.transform.position = new Vector3(0f, 2f, 0f);
		reference.AddComponent<MeshRenderer>();
		// Animation events call methods on components of the same GameObject, so the 2 s launch
		// clip fires its three events at 0, 1 and 2 s on LevelStateLaunchLemmingAnimation, which
		// forwards them to the launch controller.
		Animation animation = reference.AddComponent<Animation>();
		// The clip must not start by itself; it plays only when the launch state plays it.
		animation.playAutomatically = false;
		Build.Clip(animation, "launch", 2f, "OnAnimationStarted@0", "OnRocketStarted@1", "OnAnimationFinished@2");
		reference.AddComponent<LevelStateLaunchLemmingAnimation>().launchController = launch;
		launch.lemmingLaunchAnimRefObject = reference;
		return launch;
	}

	// The lemming prefab: body, collider tagged Lemming, behaviour, time machine, trail, shield and
	// rocket.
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
		// fuelTank is non-null because Build.Comp's Fill gave the unset GameObject field a child
		// named after it.
		rocket.fuelTank.AddComponent<MeshRenderer>();
		// The rocket's collider exists but starts disabled.
		rocket.gameObject.AddComponent<BoxCollider>().enabled = false;
		return lemming;
	}

	// Item generation: one section whose text is a run of every item kind (the characters below),
	// and the shape "generation_shape_identity" (one part at the origin). Each item is a trigger
	// with a blank mesh.
	static ItemGenerator Items(GameObject go, GameObject prefabs)
	{
		ItemGenerator generator = go.AddComponent<ItemGenerator>();
		generator.generateAheadDistance = 24f;

		JumpPad jumpPad = Pad<JumpPad>(prefabs, "jumppad_simple", new Vector3(10f, 10f, 0f));
		GameObject pad = jumpPad.gameObject;
		// BoxCollider is not one of Build's widget types, so Pad's Fill left this field unset and
		// it is filled here.
		jumpPad.lemmingCollider = Build.Child(pad, "lemming_collider").AddComponent<BoxCollider>();
		// The jump pad's own 0.5 s bump clip.
		Build.Clip(pad.AddComponent<Animation>(), "bump_jumppad", 0.5f);
		pad.AddComponent<PoolableJumppadSimple>().jumpPad = jumpPad;

		LemmingFuelRefill refill = Pad<LemmingFuelRefill>(prefabs, "fuel_refill", new Vector3(12f, 6f, 0f));
		GameObject fuel = refill.gameObject;
		refill.hideWhenCollected = true;
		// Pad set fuel to 0; a refill of 0.25 is 2.5 s of flight at the lemming's 0.1 per second,
		// or 1 s while steering.
		refill.fuel = 0.25f;

		CoinMagnetCoinScript coinScript = Coin(prefabs, "coin");
		GameObject coin = coinScript.gameObject;
		coin.AddComponent<PoolableCoinGeneric>().followerComponent = coinScript;
		CoinMagnetCoinScript fallingScript = Coin(prefabs, "coin_falling");
		fallingScript.gameObject.AddComponent<PoolableCoinFalling>().followerComponent = fallingScript;

		// A bubble whose coin (30 %) is its inner mesh.
		GameObject bubble = Build.Child(prefabs, "coin_bubble");
		CoinMagnetBubbleScript bubbleScript = bubble.AddComponent<CoinMagnetBubbleScript>();
		bubbleScript.mainRenderer = bubble.AddComponent<MeshRenderer>();
		bubbleScript.coinMeshRenderer = Build.Add<MeshRenderer>(bubble, "coin");
		Build.Fill(bubbleScript);
		bubble.AddComponent<PoolableCoinBubble>().followerComponent = bubbleScript;

		CoinCrate crate = Pad<CoinCrate>(prefabs, "coin_crate", Vector3.zero);
		crate.gameObject.AddComponent<PoolableCoinCrate>().coinCrate = crate;

		AcceleratorPad accelerator = Pad<AcceleratorPad>(prefabs, "accelerator_pad", new Vector3(30f, 6f, 0f));
		// Pad's Fill created this Animation on a child named after the field, with a 1 s clip;
		// this adds a 0.5 s clip and makes it the default.
		Build.Clip(accelerator.animationAcceleratorPad, "accelerator_air_paddle", 0.5f);
		accelerator.simplePlatformMover = Build.Add<SimplePlatformMover>(accelerator.gameObject, "platform");
		accelerator.gameObject.AddComponent<PoolableAccelerator>().acceleratorPad = accelerator;

		GroundAcceleratorPad groundAccelerator = Pad<GroundAcceleratorPad>(prefabs, "ground_accelerator", new Vector3(30f, 2f, 0f));
		groundAccelerator.gameObject.AddComponent<PoolableGroundAccelerator>().groundAcceleratorPad = groundAccelerator;

		TntCrate tnt = Pad<TntCrate>(prefabs, "tnt_crate", Vector3.zero);
		tnt.gameObject.AddComponent<PoolableTNTCrate>().tntCrate = tnt;
		TrapSpikes spikes = Pad<TrapSpikes>(prefabs, "trap_spikes", Vector3.zero);
		spikes.gameObject.AddComponent<PoolableSpikes>().trapSpikes = spikes;
		PoisonCloud poison = Pad<PoisonCloud>(prefabs, "poison_cloud", Vector3.zero);
		poison.gameObject.AddComponent<PoolablePoisonCloud>().poisonCloud = poison;

		// The balloon crate is the twelfth item but gets no Poolable component.
		GameObject balloonCrate = BalloonCrate(prefabs);

		GameObject shape = Build.Child(prefabs, "generation_shape_identity");
		Build.Child(shape, "part");

		// items and characters are parallel: index i of one pairs with index i of the other, so
		// pad maps to "j" and balloonCrate to "l". The loop reads characters[i] for every item, so
		// both arrays must keep the same length (12 now).
		GameObject[] items = { pad, fuel, coin, fallingScript.gameObject, bubble, crate.gameObject, accelerator.gameObject,
			groundAccelerator.gameObject, tnt.gameObject, spikes.gameObject, poison.gameObject, balloonCrate };
		string[] characters = { "j", "f", "c", "o", "b", "k", "a", "g", "t", "s", "p", "l" };
		generator.itemPrefabs = new List<GameObject>(items);
		generator.shapePrefabs = new List<GameObject> { shape };
		generator.coinPrefab = coin;

		generator.itemToTextDictionary = go.AddComponent<ItemToTextDictionary>();
		generator.itemToTextDictionary.prefabToCharacterMap = new PrefabCharacterPair[items.Length];
		for (int i = 0; i < items.Length; i++) generator.itemToTextDictionary.prefabToCharacterMap[i] = new PrefabCharacterPair(items[i], characters[i]);

		ItemConfigurationPoolMono configs = Build.Add<ItemConfigurationPoolMono>(go, "item_configurations");
		configs.itemConfigurationPool = new ItemConfigurationPool();
		// Each prefabName matches a child name under the prefab holder. The three ground items
		// (jumppad, ground accelerator, spikes) have zero heights and align to the ground.
		configs.itemConfigurationPool.itemConfigurations = new List<ItemConfiguration> {
			Config("jumppad_simple", 0f, 0f, true), Config("fuel_refill", 3f, 8f, false), Config("coin", 1f, 6f, false),
			Config("coin_falling", 4f, 8f, false), Config("coin_bubble", 1f, 6f, false), Config("coin_crate", 2f, 8f, false),
			Config("accelerator_pad", 2f, 8f, false), Config("ground_accelerator", 0f, 0f, true), Config("tnt_crate", 3f, 10f, false),
			Config("trap_spikes", 0f, 0f, true), Config("poison_cloud", 4f, 12f, false), Config("balloon_crate", 1f, 5f, false) };
		LevelSectionDefinitionEddington section = new LevelSectionDefinitionEddington();
		section.itemConfigPool = configs;
		// The single section uses the input string below; every letter in it is one of the twelve
		// item characters.
		section.sectionDistance = 100000f;
		section.levelSectionDefinitionEddingtonParams = Build.Add<LevelSectionDefinitionEddingtonParams>(go, "section_meadow");
		section.levelSectionDefinitionEddingtonParams.eddingtonInputString = "jcjfcjbjcakcjgjcobfjltcjsjcfpjcjbajokgcjlcfjtcjsbjpcajfcjc";
		section.levelSectionDefinitionEddingtonParams.order = 2;
		generator.levelSectionDefinitionEddington = new List<LevelSectionDefinitionEddington> { section };
		// Fill runs last, so it only creates the fields still unset after the explicit ones above.
		return Build.Fill(generator);
	}

	// A pad, crate or hazard: a trigger box 2 wide standing on its spot, a blank mesh and the item
	// script.
	static T Pad<T>(GameObject prefabs, string name, Vector3 exitVelocity) where T : AbstractJumppad
	{
		GameObject go = Build.Child(prefabs, name);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The trigger spans y 0 to 1 and 2 across in x and z, standing on the object's origin.
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(2f, 1f, 2f);
		Build.Add<MeshRenderer>(go, "mesh");
		T pad = go.AddComponent<T>();
		pad.lemmingExitVelocity = exitVelocity;
		// Items give no fuel unless the caller overrides this, as the fuel refill does.
		pad.fuel = 0f;
		return Build.Fill(pad);
	}

	// A coin: kinematic until its rigidbody is let go, caught by the coin magnet from its spawn
	// point.
	static CoinMagnetCoinScript Coin(GameObject prefabs, string name)
	{
		GameObject coin = Build.Child(prefabs, name);
		coin.AddComponent<SphereCollider>().isTrigger = true;
		// The coin starts kinematic; EnableRigidbodyDelayed is what lets its rigidbody go.
		coin.AddComponent<Rigidbody>().isKinematic = true;
		coin.AddComponent<MeshRenderer>();
		coin.AddComponent<EnableRigidbodyDelayed>();
		CoinMagnetCoinScript coinScript = Build.Comp<CoinMagnetCoinScript>(coin);
		// MeshRenderer is not a widget type, so Comp's Fill leaves these fields unset; one
		// renderer serves as both main and coin mesh.
		coinScript.coinMeshRenderer = coin.GetComponent<MeshRenderer>();
		coinScript.mainRenderer = coinScript.coinMeshRenderer;
		return coinScript;
	}

	// A coin crate hanging from a balloon held in the air (not pooled): hitting the balloon drops
	// the crate, which breaks on the terrain (a solid collider under its trigger); hitting the
	// crate lets the balloon fly up.
	static GameObject BalloonCrate(GameObject prefabs)
	{
		CoinCrate crate = Pad<CoinCrate>(prefabs, "balloon_crate", Vector3.zero);
		GameObject go = crate.gameObject;
		go.AddComponent<Rigidbody>();
		// The small solid sphere sits under the 2-wide trigger and is the crate's physical contact
		// with the terrain.
		Build.Add<SphereCollider>(go, "solid").radius = 0.3f;
		GameObject balloonGo = Build.Child(go, "balloon");
		balloonGo.transform.localPosition = new Vector3(0f, 3f, 0f);
		balloonGo.AddComponent<SphereCollider>().isTrigger = true;
		balloonGo.AddComponent<MeshRenderer>();
		// The FixedJoint ties the crate's rigidbody to the balloon, 3 above it.
		go.AddComponent<FixedJoint>().connectedBody = balloonGo.AddComponent<Rigidbody>();
		// A joint with no connected body is anchored to the world, which holds the balloon, and
		// the crate under it, in place.
		balloonGo.AddComponent<HingeJoint>();
		crate.balloon = Build.Comp<Balloon>(balloonGo);
		crate.balloon.fuel = 0f;
		return go;
	}

	static ItemConfiguration Config(string prefabName, float minHeight, float maxHeight, bool onGround)
	{
		ItemConfiguration c = new ItemConfiguration();
		c.prefabName = prefabName;
		// Every item gets the same 8 to 16 forward spacing; only the height range and ground flags
		// vary.
		c.minForwardDistance = 8f;
		c.maxForwardDistance = 16f;
		c.minDistanceToGround = minHeight;
		c.maxDistanceToGround = maxHeight;
		c.isGroundElement = onGround;
		c.alignRotationToGround = onGround;
		return c;
	}
}
