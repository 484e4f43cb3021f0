/*
 * Builds the two start-up scenes in code out of Build helpers. CatapultLoading makes a 2D UI root
 * and a loading-screen object that points at the UI's loading panel. Menu makes the same UI root
 * and the main menu object with its home-area pieces. It also makes a separate game_logic root
 * holding GameController, the popup prototypes, a fade, a texture loader and two named helper
 * objects. The shop's contents come from ToyBox, which stamps every item through Item and every
 * upgrade level through Level; these set the id, the price in coins, and the localisation and
 * sprite names derived from the id.
 */
using System.Collections.Generic;
using UnityEngine;

// Builders for the start-up scenes: the first loading screen and the menu scene with the persistent
// game logic.
public static class MenuScenes
{
	public static void CatapultLoading()
	{
		GameObject uiRoot;
		// Build.UiRoot returns the loading-screen panel and hands back the UI root object through
		// uiRoot.
		PanelLoadingScreenElements panel = Build.UiRoot("UI Root (2D)", true, out uiRoot);
		GameObject loader = Build.Root("loading_screen");
		// The loading screen is wired to the panel built just above, in the same scene.
		loader.AddComponent<CatapultLoadingScreen>().panelLoadingScreenElements = panel;
	}

	public static void Menu()
	{
		GameObject uiRoot;
		PanelLoadingScreenElements panel = Build.UiRoot("UI Root (2D)", true, out uiRoot);

		GameObject menuScene = Build.Root("main_menu_scene");
		MainMenu mainMenu = menuScene.AddComponent<MainMenu>();
		// MainMenu is wired to the UI root and its loading panel built at the top of this method.
		mainMenu.nguiMenuRoot = uiRoot;
		mainMenu.panelLoadingScreenElements = panel;
		Build.Fill(mainMenu);   // cameraMainMenu, lightsMainMenu
		// The home area: a decoration shown from player level 2, the mini game's sign (click it
		// with mouse) and score.
		GameObject shed = Build.Child(menuScene, "home_expansion_shed");
		shed.AddComponent<HomeExpansionUnlock>().unlockLevel = 2;
		// The visible mesh sits on its own child named shed, under the object that carries the
		// unlock.
		Build.Add<MeshRenderer>(shed, "shed");
		GameObject sigil = Build.Child(menuScene, "minigame_sigil");
		// The collider gives the click a surface to hit.
		sigil.AddComponent<BoxCollider>();
		sigil.AddComponent<MeshRenderer>();
		sigil.AddComponent<MiniGameSigil>();
		// The TextMesh and MiniGameScoreSign share one child of the menu scene object.
		Build.Add<TextMesh>(menuScene, "minigame_score_sign").gameObject.AddComponent<MiniGameScoreSign>();

		// GameController sits on a child: its parent is what DontDestroyOnLoad keeps.
		GameObject logic = Build.Root("game_logic");
		GameController game = Build.Add<GameController>(logic, "game_controller");
		// ToyBox and ButtonSprites each fill the component on their own child of game_logic before
		// it is assigned.
		game.toyBoxItemHolder = ToyBox(Build.Child(logic, "toy_box_item_holder"));
		game.ouyaButtonSprites = ButtonSprites(Build.Child(logic, "ouya_button_sprites"));
		Build.Fill(game);       // fonts, prefabBuildInfo

		PopupHelper popups = Build.Add<PopupHelper>(logic, "popup_helper");
		popups.popupOkPrototype = Popup<PopupOk>(popups, "popup_ok", "button_ok");
		popups.popupYesNoPrototype = Popup<PopupYesNo>(popups, "popup_yes_no", "button_yes", "button_no");
		popups.popupTextInputPrototype = Popup<PopupTextInput>(popups, "popup_text_input", "button_ok");
		popups.popupStarsDescription = Popup<PopupStarsDescription>(popups, "popup_stars_description", "button_ok");
		// The toybox message gets its own PopupOk prototype, separate from popup_ok, under its own
		// name.
		popups.popupToyboxMessagePrototype = Popup<PopupOk>(popups, "popup_toybox_message", "button_ok");

		// The fade overlay is a one-pixel texture created here.
		Build.Add<FadeInOutCS>(logic, "camera_fade_in_out").fadeOutTexture = new Texture2D(1, 1);
		Build.Add<WWWCachedTextureLoader>(logic, "cached_texture_loader");
		// These two children get no component here; only their names are set.
		Build.Child(logic, "fading_info_text_helper");
		Build.Child(logic, "ouya_controller");
	}

	// An inactive prototype (an active one would count as a visible popup) with its labels and
	// buttons.
	static AbstractPopup Popup<T>(PopupHelper helper, string name, params string[] buttons) where T : AbstractPopup
	{
		GameObject go = Build.Child(helper.gameObject, name, false);
		T popup = Build.Comp<T>(go);
		// The calls in Menu pass one button name for the single-button popups and two for the
		// yes/no popup.
		Build.Buttons(go, popup, buttons);
		return popup;
	}

	static OUYAButtonSprites ButtonSprites(GameObject go)
	{
		OUYAButtonSprites sprites = Build.Comp<OUYAButtonSprites>(go);
		// Enum.GetValues yields every KeyEnum value, so there is one sprite pair per key, e.g.
		// BUTTON_O gets a child named BUTTON_O whose spriteName is also BUTTON_O.
		foreach (OuyaSDK.KeyEnum key in System.Enum.GetValues(typeof(OuyaSDK.KeyEnum)))
		{
			OUYAButtonSprites.OuyaButtonSpritePair pair = new OUYAButtonSprites.OuyaButtonSpritePair();
			pair.key = key;
			pair.sprite = Build.Add<UISprite>(go, key.ToString());
			pair.sprite.spriteName = key.ToString();
			// Relies on the component's list being created already; nothing here creates it.
			sprites.ouyaButtonSprites.Add(pair);
		}
		return sprites;
	}

	// The shop's items: the three consumables with their upgrades, two skins, two jet packs (the
	// first of each is the default), storage fillers and mission skips. Prices are plain round
	// numbers.
	static ToyBoxItemHolder ToyBox(GameObject go)
	{
		ToyBoxItemHolder h = Build.Comp<ToyBoxItemHolder>(go);
		// The id becomes consumable_coin_magnet and points at upgradeable_coin_magnet, the id
		// given to the upgradeable item below, so each consumable and its upgrade line share one
		// base id.
		Consumable(h.coinMagnet, "coin_magnet", 250);
		Consumable(h.consumableForwardBoost, "forward_boost", 300);
		Consumable(h.consumableShield, "shield", 200);

		// The upgradeable items already exist on the holder; only their fields and level lists are
		// filled here.
		Item(h.upgradeableCoinMagnet, "upgradeable_coin_magnet", 0);
		foreach (AbstractCoinMagnetFollower.CoinFollowBehaviour b in new[] { AbstractCoinMagnetFollower.CoinFollowBehaviour.PowerupLowRange,
			AbstractCoinMagnetFollower.CoinFollowBehaviour.PowerupMidRange, AbstractCoinMagnetFollower.CoinFollowBehaviour.PowerupHighRange })
		{
			// Level gets the list's count before the add, so the levels are numbered 0, 1, 2 and
			// cost 0, 1000 and 2000 coins.
			h.upgradeableCoinMagnet.coinMagnetLevels.Add(Level(new ToyBoxItemUpgradeLevelCoinMagnet(), h.upgradeableCoinMagnet.coinMagnetLevels.Count));
			// Count - 1 addresses the level just added, so level 0 follows at low range and level
			// 2 at high range.
			h.upgradeableCoinMagnet.coinMagnetLevels[h.upgradeableCoinMagnet.coinMagnetLevels.Count - 1].followBehavior = b;
		}
		Item(h.upgradeableForwardBoost, "upgradeable_forward_boost", 0);
		foreach (float distance in new[] { 100f, 200f, 300f })
		{
			// The same count-before-add numbering: boost distance 100 at level 0 (free), 300 at
			// level 2 (2000 coins).
			ToyBoxItemUpgradeLevelForwardBoost level = Level(new ToyBoxItemUpgradeLevelForwardBoost(), h.upgradeableForwardBoost.forwardBoostLevels.Count);
			level.boostDistance = distance;
			h.upgradeableForwardBoost.forwardBoostLevels.Add(level);
		}
		Item(h.upgradeableShield, "upgradeable_shield", 0);
		// Shield times per level are 5, 10 and 99999 seconds, costing 0, 1000 and 2000.
		foreach (float seconds in new[] { 5f, 10f, 99999f })
		{
			ToyBoxItemUpgradeLevelShield level = Level(new ToyBoxItemUpgradeLevelShield(), h.upgradeableShield.shieldLevels.Count);
			level.shieldActiveTime = seconds;
			h.upgradeableShield.shieldLevels.Add(level);
		}

		// Only the first skin is free and default; the blue one costs 2000 coins.
		h.skins.Add(Item(new ToyBoxItemSkin(), "skin_default", 0, true));
		h.skins.Add(Item(new ToyBoxItemSkin(), "skin_blue", 2000));
		for (int i = 0; i < h.skins.Count; i++)
		{
			// legacyMaterialId is the skin's list position: 0 for skin_default, 1 for skin_blue.
			h.skins[i].legacyMaterialId = i;
			// Each skin gets its own new Diffuse material, named after the skin's id.
			h.skins[i].lemmingSkin = new Material(Shader.Find("Diffuse"));
			h.skins[i].lemmingSkin.name = h.skins[i].identifier;
		}

		// The large jet pack's tank is twice the default one's at each level.
		foreach (string id in new[] { "jetpack_default", "jetpack_large" })
		{
			// jetPacks.Count is 0 for jetpack_default and 1 for jetpack_large, so only the first
			// pack is default.
			ToyBoxItemJetPack jetPack = Item(new ToyBoxItemJetPack(), id, 0, h.jetPacks.Count == 0);
			// The pack's prefab is a child of the toy box object named after its id.
			jetPack.prefab = Build.Child(go, id);
			for (int i = 0; i < 3; i++)
			{
				ToyBoxItemUpgradeLevelJetPack level = Level(new ToyBoxItemUpgradeLevelJetPack(), i);
				level.rocketTankProperties = new RocketTankProperties();
				// Worked out: default pack (Count 0) gets tank sizes 1, 1.5 and 2; large pack
				// (Count 1) gets 2, 3 and 4.
				level.rocketTankProperties.tankSize = (1f + i * 0.5f) * (h.jetPacks.Count + 1);
				// Every tank starts full.
				level.rocketTankProperties.tankFillAtStart = level.rocketTankProperties.tankSize;
				jetPack.jetPackLevels.Add(level);
			}
			// The pack is added only after its levels are built, so Count in the loop above still
			// equals this pack's position.
			h.jetPacks.Add(jetPack);
		}

		foreach (string id in new[] { "coin_magnet", "forward_boost", "shield" })
		{
			// E.g. filler_shield costs 1000 and adds 5 of consumable_shield, the id Consumable
			// gave the shield above.
			ToyBoxItemConsumableStorageFiller filler = Item(new ToyBoxItemConsumableStorageFiller(), "filler_" + id, 1000);
			filler.consumableIdentifer = "consumable_" + id;
			filler.amount = 5;
			h.consumableStorageFillers.Add(filler);
		}
		for (int i = 0; i < 3; i++)
		{
			// Gives skip_mission_0 to skip_mission_2, each 500 coins, with missionNr matching the
			// suffix.
			ToyBoxItemSkipMission skip = Item(new ToyBoxItemSkipMission(), "skip_mission_" + i, 500);
			skip.missionNr = i;
			h.skipMissions.Add(skip);
		}
		return h;
	}

	static void Consumable(AbstractToyBoxItemConsumable item, string id, int costs)
	{
		// Item changes the object in place; its return value is not needed here.
		Item(item, "consumable_" + id, costs);
		item.upgradeableItemIdentifier = "upgradeable_" + id;
	}

	static T Item<T>(T item, string id, int costs, bool isDefault = false) where T : AbstractToyBoxItem
	{
		// Item fills the given object and returns that same object, so callers can create, stamp
		// and add it in one expression.
		item.identifier = id;
		item.costs = costs;
		item.isDefault = isDefault;
		item.currency = ToyBoxCurrency.Coins;
		// E.g. skin_blue gets ToyBox.Item.skin_blue.Title, a locked icon skin_blue_locked and an
		// unlocked icon skin_blue.
		item.locaCodeTitle = "ToyBox.Item." + id + ".Title";
		item.locaCodeDescription = "ToyBox.Item." + id + ".Description";
		item.spriteNameIconLocked = id + "_locked";
		item.spriteNameIconUnlocked = id;
		return item;
	}

	// Level n costs 1000 * n coins (level 0 is what the player starts with).
	static T Level<T>(T level, int n) where T : AbstractToyBoxItemUpgradeLevel
	{
		level.costs = 1000 * n;
		// Upgrade levels, like items, are all priced in coins.
		level.currency = ToyBoxCurrency.Coins;
		return level;
	}
}
