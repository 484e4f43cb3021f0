using System.Collections.Generic;
using UnityEngine;

// "/level_ui_root/Camera" of the level scene: one inactive panel per panel type the level states
// list (the state machine shows them), with the labels, sliders and buttons they use, buttons named
// as the handlers compare them.
public static class LevelUi
{
	public static void Create()
	{
		GameObject root;
		GameObject cam = Build.UiRoot("level_ui_root", false, out root).transform.parent.gameObject;
		root.AddComponent<LoadingScreen>();

		Panel<PanelMenuMainElements>(cam, "panel_menu_main", "button_new_game", "button_highscores", "button_shop");
		PanelLaunchElements launch = Panel<PanelLaunchElements>(cam, "panel_launch");
		launch.consumableButtons = new List<ConsumableButtonElements>();
		foreach (string id in new[] { "consumable_coin_magnet", "consumable_forward_boost", "consumable_shield" })
		{
			ConsumableButtonElements consumable = Build.Comp<ConsumableButtonElements>(Build.Button(launch.gameObject, "button_" + id, launch));
			consumable.identifier = id;
			launch.consumableButtons.Add(consumable);
		}
		// O skips the launch; U, Y and A press the consumables.
		OuyaSDK.KeyEnum[] consumableKeys = { OuyaSDK.KeyEnum.BUTTON_U, OuyaSDK.KeyEnum.BUTTON_Y, OuyaSDK.KeyEnum.BUTTON_A };
		for (int i = 0; i < consumableKeys.Length; i++) launch.consumableButtons[i].gameObject.AddComponent<OUYAButtonController>().ouyaKey = consumableKeys[i];
		Panel<PanelDebugInfo>(cam, "panel_debug_info");
		// In flight the pad's O is gas (AirControlOuyaUnityInput): the pause button is touched, not
		// navigated to.
		PanelFlightElements flight = Panel<PanelFlightElements>(cam, "panel_flight");
		Build.Buttons(flight.gameObject, flight, "button_pause");
		PanelMissionAccomplishedElements accomplished = Panel<PanelMissionAccomplishedElements>(cam, "panel_mission_accomplished");
		accomplished.missionAchievedWidget = Build.Comp<NGUIMissionAchievedWidget>(Build.Child(accomplished.gameObject, "mission_achieved_widget"));
		accomplished.missionAchievedWidget.panelMissionAccomplishedElements = accomplished;
		Panel<PanelFinishedElements>(cam, "panel_finished", "button_new_game", "button_replay", "button_shop", "button_highscores", "button_tree");
		PanelMissionsElements missions = Panel<PanelMissionsElements>(cam, "panel_missions");
		missions.stars = new List<PanelMissionsElements.NGUIMissionStar>();
		for (int i = 0; i < 5; i++)
		{
			PanelMissionsElements.NGUIMissionStar star = new PanelMissionsElements.NGUIMissionStar();
			GameObject starGo = Build.Child(missions.gameObject, "star_" + i);
			star.starEmpty = Build.Add<UISprite>(starGo, "star_empty");
			star.starFull = Build.Add<UISprite>(starGo, "star_full");
			Build.Clip(star.starFull.gameObject.AddComponent<Animation>(), "star_full", 0.5f);
			star.particleFX = Build.Add<ParticleSystem>(starGo, "particle_fx");
			missions.stars.Add(star);
		}
		// The options toggles show beside the results and pause screens: those screens' pad
		// navigation walks them too.
		PanelOptionsIngameElements options = Panel<PanelOptionsIngameElements>(cam, "panel_options_ingame");
		Build.Buttons(options.gameObject, options, "button_toggle_ghost", "button_toggle_sound", "button_toggle_music");
		OptionsNavigation(cam.transform.Find("panel_finished"), options);
		Panel<PanelToyBoxBackgroundElements>(cam, "panel_toy_box_background");
		Panel<PanelToyBoxCategoriesElements>(cam, "panel_toy_box_categories", "button_coins", "button_goodies", "button_rockets", "button_lemmings", "button_back");
		ToyBoxItems(Panel<PanelToyBoxItemsElements>(cam, "panel_toy_box_items", "button_back"));
		OptionsNavigation(Panel<PanelPausedElements>(cam, "panel_paused", "button_resume", "button_tree", "button_new_game"), options);

		PanelViewHighscoresElements highscores = Panel<PanelViewHighscoresElements>(cam, "panel_view_highscores", "button_back");
		// A presses back
		Build.Comp<OUYAButtonController>(highscores.transform.Find("button_back").gameObject);
		highscores.highscoreLineRegularPrefab = Entry(highscores, "highscore_line_regular");
		highscores.highscoreLineBoldPrefab = Entry(highscores, "highscore_line_bold");
		highscores.highscoreTop1 = Entry(highscores, "highscore_top_1");
		highscores.highscoreTop2 = Entry(highscores, "highscore_top_2");
		highscores.highscoreTop3 = Entry(highscores, "highscore_top_3");

		// The left reward box is itself the button "reward_left"; the panel clones it as
		// "reward_right".
		PanelRewardBoxElements rewards = Panel<PanelRewardBoxElements>(cam, "panel_reward_box");
		rewards.rewardLeftGO = Build.Comp<NGUIRewardBox>(Build.Button(rewards.gameObject, "reward_left", rewards));
		// O hits a box
		rewards.rewardLeftGO.gameObject.AddComponent<OUYAButtonController>().ouyaKey = OuyaSDK.KeyEnum.BUTTON_O;
		// The level line belongs to the level-up elements: the five-star screen hides it.
		rewards.elementsLevelUp = Build.Child(rewards.gameObject, "elementsLevelUp");
		rewards.labelPlayerLevel = Build.Add<UILabel>(rewards.elementsLevelUp, "labelPlayerLevel");

		PanelTutorialPausedElements tutorial = Panel<PanelTutorialPausedElements>(cam, "panel_tutorial_paused", "button_resume");
		tutorial.hintArrowUp = Hint(tutorial, "hint_arrow_up");
		tutorial.hintArrowDown = Hint(tutorial, "hint_arrow_down");
		tutorial.hintControllerStickLeft = Hint(tutorial, "hint_controller_stick_left");
		tutorial.hintControllerBumperLeft = Hint(tutorial, "hint_controller_bumper_left");
		foreach (AbstractPanelDeclarations panel in cam.GetComponentsInChildren<AbstractPanelDeclarations>(true)) Build.Fill(panel);
	}

	// Its unset fields are filled once the special ones are set (end of Create); its buttons get
	// pad navigation.
	static T Panel<T>(GameObject cam, string name, params string[] buttons) where T : AbstractPanelDeclarations
	{
		GameObject go = Build.Child(cam, name, false);
		T panel = go.AddComponent<T>();
		Build.Buttons(go, panel, buttons);
		if (buttons.Length > 0 && !(panel is PanelToyBoxItemsElements)) Navigation(go);
		return panel;
	}

	// The pad walks the object's buttons as one column (up/down select, O clicks).
	public static void Navigation(GameObject go)
	{
		NGUIControllerNavigation navigation = go.AddComponent<NGUIControllerNavigation>();
		navigation.uiElements = new List<Component>(go.GetComponentsInChildren<ButtonController>(true));
		navigation.sizeY = navigation.uiElements.Count;
	}

	static void OptionsNavigation(Component panel, PanelOptionsIngameElements options)
	{
		NGUIControllerNavigation navigation = panel.GetComponent<NGUIControllerNavigation>();
		navigation.uiElements.AddRange(options.GetComponentsInChildren<ButtonController>(true));
		navigation.sizeY = navigation.uiElements.Count;
	}

	static NGUIHighscoreEntry Entry(Component panel, string name)
	{
		return Build.Comp<NGUIHighscoreEntry>(Build.Child(panel.gameObject, name));
	}

	static TutorialHintElement Hint(Component panel, string name)
	{
		return Build.Comp<TutorialHintElement>(Build.Child(panel.gameObject, name));
	}

	// The item list: a table, a navigation grid on a draggable panel, and an inactive row template
	// whose open part has one button per action (each title label directly under its button).
	static void ToyBoxItems(PanelToyBoxItemsElements items)
	{
		GameObject navigation = Build.Child(items.gameObject, "navigation");
		items.draggablePanelItems = navigation.AddComponent<UIDraggablePanel>();
		items.nguiControllerNavigation = Build.Comp<NGUIControllerNavigation>(navigation);
		items.tableItems = Build.Add<UITable>(navigation, "table_items");

		GameObject row = Build.Child(items.gameObject, "item_template", false);
		UIToyBoxItem item = row.AddComponent<UIToyBoxItem>();
		row.AddComponent<BoxCollider>();
		ButtonController fold = row.AddComponent<ButtonController>();
		fold.eventReceiver = row;
		fold.functionButtonUp = "OnToggleFolding";
		GameObject open = Build.Child(row, "open");
		UIToyBoxItemOpen itemOpen = open.AddComponent<UIToyBoxItemOpen>();
		itemOpen.labelButtonBuyTitle = Build.ButtonLabel(open, "button_buy", itemOpen);
		itemOpen.labelButtonActivateTitle = Build.ButtonLabel(open, "button_activate", itemOpen);
		itemOpen.labelButtonUpgradeTitle = Build.ButtonLabel(open, "button_upgrade", itemOpen);
		Build.Fill(itemOpen);
		for (int i = 0; i < 3; i++) itemOpen.checkBoxesUpgradeLevel.Add(Build.Add<UICheckbox>(itemOpen.goUpgradeLevels, "level_" + i));
		item.goOpen = open;
		Build.Fill(item);
		items.itemTemplate = row;
	}
}
