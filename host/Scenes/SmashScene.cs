using UnityEngine;

// Builder for the mini game "lemming_smash": six holes whose critters pop up, the score and pop
// controllers, and one UI object per mini-game state (the pause screen reuses the instructions'
// panel), its buttons sending OnButton to that state's controller; O presses a screen's main
// button, A its menu button.
public static class SmashScene
{
	public static void Create()
	{
		GameObject root;
		GameObject cam = Build.UiRoot("UI Root (2D)", false, out root).transform.parent.gameObject;
		root.AddComponent<LoadingScreen>();

		// HoleController finds the score by this name.
		ScoreController score = Build.Root("score_controller").AddComponent<ScoreController>();
		score.gameObject.AddComponent<AudioSource>();
		score.scores = new[] { 10, 20, 50 };
		score.timeBoni = new[] { 1f, 1.5f, 2f };   // every hit adds time
		score.sessionTime = 30f;
		score.hitSound = new AudioClip();
		PopupController popups = Build.Root("popup_controller").AddComponent<PopupController>();
		popups.scoreController = score;
		popups.popInterval = 2f;
		popups.decreasePopIntervalPerSecond = 0.02f;
		popups.minimumPopInterval = 0.8f;
		popups.randomHoleInterval = 0.5f;
		score.popupController = popups;
		popups.holeControllers = new HoleController[6];
		GameObject holes = Build.Root("holes");
		for (int i = 0; i < popups.holeControllers.Length; i++) popups.holeControllers[i] = Hole(holes, i);

		StartMenu menu = Build.Root("start_menu").AddComponent<StartMenu>();
		menu.scoreController = score;
		SmashStateInstructionsController instructions = Build.Add<SmashStateInstructionsController>(cam, "panel_instructions");
		instructions.scoreController = score;
		GameObject panel = instructions.gameObject;
		panel.AddComponent<UIPanel>();
		instructions.labelButtonMenu = Pad(Build.ButtonLabel(panel, "button_menu", instructions), OuyaSDK.KeyEnum.BUTTON_A);
		instructions.labelButtonStart = Pad(Build.ButtonLabel(panel, "button_start", instructions), OuyaSDK.KeyEnum.BUTTON_O);
		menu.smashStateInstructionsController = instructions;

		SmashStatePlayingController playing = Build.Add<SmashStatePlayingController>(cam, "state_playing");
		playing.scoreController = score;
		playing.labelButtonPause = Pad(Build.ButtonLabel(playing.gameObject, "button_pause", playing), OuyaSDK.KeyEnum.BUTTON_O);
		menu.smashStatePlayingController = Build.Fill(playing);

		SmashStateFinishedController finished = Build.Add<SmashStateFinishedController>(cam, "state_finished");
		finished.scoreController = score;
		finished.labelButtonMenu = Pad(Build.ButtonLabel(finished.gameObject, "button_menu", finished), OuyaSDK.KeyEnum.BUTTON_A);
		finished.labelButtonRetry = Pad(Build.ButtonLabel(finished.gameObject, "button_retry", finished), OuyaSDK.KeyEnum.BUTTON_O);
		finished.labelButtonFacebook = Build.ButtonLabel(finished.gameObject, "button_facebook", finished);
		menu.smashStateFinishedController = Build.Fill(finished);

		SmashStatePausedController paused = Build.Add<SmashStatePausedController>(cam, "state_paused");
		paused.scoreController = score;
		paused.panelInstructions = panel.GetComponent<UIPanel>();
		paused.buttonInstructionsStart = instructions.labelButtonStart.transform.parent.GetComponent<ButtonController>();
		paused.labelButtonResume = Pad(Build.ButtonLabel(paused.gameObject, "button_resume", paused), OuyaSDK.KeyEnum.BUTTON_O);
		menu.smashStatePausedController = paused;
	}

	// The OUYA button that presses the button of this title label.
	static UILabel Pad(UILabel buttonLabel, OuyaSDK.KeyEnum key)
	{
		Build.Comp<OUYAButtonController>(buttonLabel.transform.parent.gameObject).ouyaKey = key;
		return buttonLabel;
	}

	// A hole: the critter sits below ground, pops up to y = 1, shows one of three materials, and is
	// hit by a click.
	static HoleController Hole(GameObject holes, int i)
	{
		GameObject go = Build.Child(holes, "hole_" + i);
		go.transform.position = new Vector3(2f * (i % 3), -1f, 2f * (i / 3));
		go.AddComponent<BoxCollider>();
		HoleController hole = go.AddComponent<HoleController>();
		hole.popoutPositionY = 1f;
		hole.popTime = 0.3f;
		hole.rendererDisableY = -0.5f;
		GameObject critter = Build.Child(go, "lemming");
		hole.lemmingRenderer = critter.AddComponent<MeshRenderer>();
		Build.Clip(critter.AddComponent<Animation>(), "look", 1f).wrapMode = WrapMode.Loop;
		Build.Add<ParticleEmitter>(critter, "smash_particles");
		hole.lemmingMaterials = new Material[3];
		for (int m = 0; m < hole.lemmingMaterials.Length; m++) hole.lemmingMaterials[m] = new Material(Shader.Find("Diffuse"));
		return hole;
	}
}
