/*
 * Drives the catapult launch. Each entry destroys the previous character, spawns a new lemming at
 * the launch tree with a kinematic rigidbody, refreshes the consumable buttons, equips upgrades
 * and plays a hidden reference animation; the character follows that animation's position on every
 * update. When Launch is called, physics takes over with a fixed velocity, and the next update
 * hands off to LevelStateFlight. Consumables activated on the panel are recorded in
 * ActivatedConsumables, which drives button highlighting, and pressing Enter during the animation
 * speeds up game time.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelStateLaunchController : AbstractFSMStateController
{

	public UnityEngine.Transform launchTreePoint;
	public UnityEngine.Transform  launchAnchorPoint;
	public GameObject lemmingStandard;
    public GameObject lemmingLaunchAnimRefObject;
	/// <summary>
	/// Scales the launch direction (1, 1, 0); with 13 the start velocity is (13, 13, 0).
	/// </summary>
	public float launchVelocityFactor = 13.0f;
	/// <summary>
	/// Zero means the switch to flight happens on the first update after Launch in which time has
	/// advanced.
	/// </summary>
	public const float DelayAfterLaunch = 0.0f;
	/// <summary>
	/// Enter presses in the first 0.25 seconds of the state do not skip the launch animation.
	/// </summary>
	private const float timeMinTilLaunchAbort = 0.25f;

	private Rigidbody ProjectileRigid
	{
		get;
		set;
	}

	private Camera CameraMain
	{
		get;
		set;
	}
	
	private float CameraMainFovIdle
	{
		get;
		set;
	}
	
	private Vector3 CameraMainPosIdle
	{
		get;
		set;
	}
	
	
	public float TimeInState
	{
		get;
		private set;
	}
	
	private bool Launched 
	{ 
		get; 
		set; 
	}
	
	private float TimeSinceLaunch 
	{ 
		get; 
		set; 
	}


	private LevelController levelController = null;
	public LevelController LevelController 
	{
		get 
		{ 
			if (levelController == null)
			{
				levelController = GameController.Instance.LevelController;
			}
			return this.levelController;
		}
	}
	
	private PanelLaunchElements PanelLaunchElements
	{
		get;
		set;
	}
	
	
	/// <summary>
	/// Identifiers of consumables activated before this launch; UpdateConsumables highlights the
	/// matching buttons on each entry.
	/// </summary>
	private List<string> ActivatedConsumables
	{
		get;
		set;
	}

    private bool LaunchAnimSkipped { get; set; }

	protected override void OnInitialize() 
	{
		TimeInState = 0;	
		PanelLaunchElements = PrimaryPanelDeclarations as PanelLaunchElements;
		// The subscription is made once and not removed here, so OnMenuInputButtonDown has to
		// check for itself whether this controller is active.
		GameController.Instance.MenuButtonInput.OnButtonDown += OnMenuInputButtonDown;
		ActivatedConsumables = new List<string>();
	}

	protected override void OnEnter(object onEnterParams) 
	{
		TimeInState = 0;
        LaunchAnimSkipped = false;
        this.Launched = false;
		TimeSinceLaunch = 0;
		
		// Buttons are refreshed before the new lemming exists, so they show storage and the
		// activated list as the previous run left them.
		UpdateConsumables();
		EquipUpgradeables();
		
		// Unload must run before Load, because Load replaces LevelController.GameCharacter and the
		// old character would no longer be reachable for destruction.
		Unload();
		Load();
		
		LevelController.OnMessageLemmingPlacedOnCatapult();
		
		CameraMain = Camera.main;
		CameraMainFovIdle = CameraMain.fov;
		CameraMainPosIdle = CameraMain.transform.position;

		if (!AudioController.IsPlaying("level_ambient_1"))
		{
			AudioController.Play("level_ambient_1");
		}

        // The reference object is hidden; only its animated position matters, and OnUpdate copies
        // it onto the character's rigidbody while the animation plays.
        lemmingLaunchAnimRefObject.renderer.enabled = false;
        lemmingLaunchAnimRefObject.animation.Play();
	}
	
	protected override void OnUpdate() 
	{
		TimeInState += Time.deltaTime;
		
		if(lemmingLaunchAnimRefObject != null && lemmingLaunchAnimRefObject.animation.isPlaying)
		{
			this.LevelController.GameCharacter.RBody.position = this.lemmingLaunchAnimRefObject.transform.position;
		}

        if (this.Launched)
        {
            this.TimeSinceLaunch += Time.deltaTime;
            // With DelayAfterLaunch at 0, any positive deltaTime passes, for example one 0.016 s
            // frame after Launch.
            if (this.TimeSinceLaunch > DelayAfterLaunch)
            {
                // The activated list is emptied when handing off to flight, so on the next entry
                // UpdateConsumables shows no button highlighted.
                this.ActivatedConsumables.Clear();
                this.FsmSystem.ChangeState("LevelStateFlight", null);
            }
        }
	}

    protected override void OnLeave()
    {
        TimeInState = 0;
        if (LevelController.GameCharacter.IsDead)
        {
            ActivatedConsumables.Clear(); // Consumable drinks only valid until next death
        }
    }

	
	/// <summary>
	/// Equips only the upgradeable items flagged EquipManually; items without the flag are left
	/// untouched.
	/// </summary>
	private void EquipUpgradeables()
	{
		ToyBoxManager tbm = GameController.Instance.ToyBoxManager;
		List<AbstractToyBoxItem> upgradeables = tbm.GetAllItemsForCategory<AbstractToyBoxItem>(ToyBoxCategory.Upgradeables);
		upgradeables.ForEach(delegate(AbstractToyBoxItem item) 
		{ 
			if (item.EquipManually)
			{
				log.Debug(Logger.User.Rainer, @"Manual activation of item " + item.identifier);
				item.Equip();
			}
		});
	}
	
	
	private void UpdateConsumables()
	{
		log.Debug(Logger.User.Rainer, @"Updating consumables");
		
		ToyBoxManager tbm = GameController.Instance.ToyBoxManager;

        // Each button takes its highlight from the activated list; price and storage labels are
        // updated only when the toy box knows the identifier.
        foreach (ConsumableButtonElements cb in PanelLaunchElements.consumableButtons)
        {
            if (ActivatedConsumables.Contains(cb.identifier))
            {
                cb.IsHighlighted = true;
            }
            else
            {
                cb.IsHighlighted = false;
            }

            AbstractToyBoxItemConsumable consumableItem = tbm.GetConsumableItem(cb.identifier);
            if (consumableItem != null)
            {
                cb.labelCosts.text = consumableItem.costs.ToString();
                cb.labelStorageAmount.text = consumableItem.storageAmount.ToString();
                cb.labelStorageMultiplier.text = Loca.Get("ToyBox.Consumable.Multiplier.Symbol");

                if (consumableItem.currency != ToyBoxCurrency.Coins)
                {
                    log.Error(Logger.User.Rainer, "Not implemented - TODO: change currency symbol for consumable");
                }

                log.Debug(Logger.User.Rainer, @"consumableItem " + consumableItem.identifier + " storageAmount: " + consumableItem.storageAmount.ToString());
                // With items in storage the button shows the stored count and the multiplier sign;
                // with none it shows the currency icon and the price instead.
                if (consumableItem.storageAmount > 0)
                {
                    cb.textureCurrency.gameObject.SetActive(false);
                    cb.labelCosts.gameObject.SetActive(false);
                    cb.labelStorageAmount.gameObject.SetActive(true);
                    cb.labelStorageMultiplier.gameObject.SetActive(true);
                }
                else
                {
                    cb.textureCurrency.gameObject.SetActive(true);
                    cb.labelCosts.gameObject.SetActive(true);
                    cb.labelStorageAmount.gameObject.SetActive(false);
                    cb.labelStorageMultiplier.gameObject.SetActive(false);
                }
            }
        }
    }
	
	
	/// <summary>
	/// Ends the kinematic hold so physics moves the lemming from here on; the velocity points up
	/// and forward at 45 degrees in the x-y plane.
	/// </summary>
	public void Launch() 
    {
		ProjectileRigid.isKinematic = false;
        ProjectileRigid.velocity = new Vector3(1f, 1f, 0) * launchVelocityFactor;

		AudioController.Play("lemming_level_start");
        
		LevelController.OnMessageLevelLemmingLaunched();
		LevelController.GameCharacter.SwitchState(LemmingBaseBehavior.State.AIR);
		Launched = true;
		TimeSinceLaunch = 0;
	}
	
	
	private void Load() 
    {
		Vector3 anchorPos = launchTreePoint.position;

		LevelController levelController = GameController.Instance.LevelController;
		levelController.SetEnvironment(LevelController.EnvironmentState.Level);
		FadeInOutCS.FadeOutDelayed();

		levelController.LevelCameraController.SetCurrentCamera(LevelCameraIds.CamLevel.ToString());
		
		CameraLevelFixedHeight homePositionComp = levelController.LevelCameraController.GetComponentInChildren<CameraLevelFixedHeight>();
		homePositionComp.SetToStartPos(anchorPos);

		GameObject currentLemming = GameObject.Instantiate(lemmingStandard, anchorPos, Quaternion.identity) as GameObject;
		ProjectileRigid = currentLemming.rigidbody;
		// Kinematic, so the body stays where OnUpdate places it until Launch releases it.
		ProjectileRigid.isKinematic = true;

		if (GameController.Instance != null) 
		{
			if (currentLemming != null)
			{
				LemmingBaseBehavior lemmingBaseBehavior = currentLemming.GetComponentInChildren<LemmingBaseBehavior>();
				if (lemmingBaseBehavior != null)
				{
					LevelController.GameCharacter = lemmingBaseBehavior;
					LevelController.GameCharacter.transform.rotation = Quaternion.Euler(15.0f, 90.0f, 0.0f);
				}
				else 
				{
					log.Error(Logger.User.Juergen, "lemmingBaseBehavior == null"); 
				}
			}
			else 
			{
				log.Error(Logger.User.Juergen, "currentLemming == null"); 
			}
		} 
	}
	
	
	/// <summary>
	/// Tears down the current character, if there is one, by destroying the game object that owns
	/// its rigidbody.
	/// </summary>
	private void Unload()
	{
		// Destroy Lemming if not done
		LemmingBaseBehavior oldLemming = LevelController.GameCharacter;
		if (oldLemming != null)
		{
			oldLemming.CleanupBeforeDestroy();
			GameObject.Destroy(oldLemming.RBody.gameObject);
		}
	}
	
	
	protected override void OnNGUIButton(GameObject sender) 
	{		
		ConsumableButtonElements buttonElements = sender.GetComponent<ConsumableButtonElements>();
		if (buttonElements != null)
		{
			// Highlighted buttons are ignored, so a consumable cannot be activated twice before
			// UpdateConsumables resets the highlights on the next entry.
			if (!buttonElements.IsHighlighted)
			{
				ActivateConsumable(buttonElements.identifier);
				buttonElements.IsHighlighted = true;
			}
		}
		else
		{
			log.Warn(Logger.User.Rainer, @"Button handling for " + sender.name + @" not yet implemented");
		}
	}
	
	private void ActivateConsumable(string identifier)
	{
		ToyBoxManager tbm = GameController.Instance.ToyBoxManager;
		
		// Try to activate consumable. If not in storage, try to purchase it
		bool activated = tbm.ConsumeItem(identifier);
		
		// When ConsumeItem fails, the run is ended and the player is sent to the in-app purchase
		// category of the toy box.
		if (activated)
		{
			ActivatedConsumables.Add(identifier);
			GameController.Instance.GameStatsController.ReportEvent(new GameConsumableUsedEvent(identifier));
			log.InfoJG("ActivateConsumable(" + identifier + ")");

			AudioController.Play("sound_" + identifier + "_activated");
		}
		else
		{
            LevelController.OnMessageLevelFinished(false, true, true);

			ChangeState("LevelStateToyBox", ToyBoxCategory.InAppPurchase);
		}
		
	}

	private void OnMenuInputButtonDown(AbstractMenuButtonInput.MenuInputAction inputAction) 
	{
		// Needed because this handler stays subscribed while other states are active.
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		
		// Skipping is allowed once per entry, before launch and after 0.25 seconds. It fades out
		// and runs time at 20 times normal speed, so a 3-second animation ends in about 0.15
		// seconds of real time.
		if (!Launched && inputAction == AbstractMenuButtonInput.MenuInputAction.Enter && TimeInState > timeMinTilLaunchAbort && LaunchAnimSkipped == false)
		{
            this.LaunchAnimSkipped = true;
            FadeInOutCS.FadeOut();
            Time.timeScale = 20.0f;
		}
	}
}
