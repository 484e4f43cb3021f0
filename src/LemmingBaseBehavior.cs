/*
 * Each FixedUpdate adds to the time in the current state and steps air control during flight and
 * landing roll. It then reads the terrain contact timer that the collision callbacks reset, and
 * uses it to move from AIR to LANDING_ROLL to LANDED; a death sequence becomes DEAD once it has
 * lasted long enough. SwitchState is the one place where the state changes: it starts or stops air
 * control, and on LANDED or DEAD it records where the flight ended and tells the level controller.
 * Start needs GameController's toy box manager and level controller to exist already.
 */
using UnityEngine;

// The lemming on its rocket: flight state, fuel, air control stepping, death and the end of a
// flight.
public class LemmingBaseBehavior : MonoBehaviour
{
	protected static readonly Logger log = new Logger(typeof(LemmingBaseBehavior));

	public enum State
	{
		ON_CATAPULT,
		AIR,
		LANDING_ROLL,
		LANDED,
		DEATH_SEQUENCE,
		DEAD
	}

	public enum ViolentDeathReason
	{
		Poison,
		Spikes,
		Tnt
	}

	// Upward force fades out over the buffer zone below this height.
	public static float maxLemmingPositionY = 40f;
	public static float maxLemmingPositionYBufferZone = 10f;

	// Tuning read by LemmingAirControl; the prefab sets the real values.
	public float fuelLostPerSecond = 0.02f;
	public float fuelLostPerSecondSteering = 0.1f;
	public float dragWhileSteering = 0.5f;
	public float dragIncreaseFadeTime = 0.5f;
	public float dragDecreaseFadeTime = 1f;
	public float airControlForceUp = 1500f;
	public float forceUpIncreasePerSecond = 50f;
	public float airControlForceDown = 1000f;
	public float forceDownIncreasePerSecond = 500f;
	public float airControlForceForward = 750f;

	public GameObject shield;
	// Below this speed on the ground a landing roll ends.
	public float landedSpeed = 0.5f;
	public float deathSequenceDuration = 2f;
	public float deathKickSpeed = 10f;

	private LemmingAirControl airControl;
	private bool airControlStarted;
	private float lemmingFuel;
	/// <summary>
	/// Starts huge so the lemming counts as off the ground until a first terrain contact sets it to
	/// 0.
	/// </summary>
	private float timeSinceTerrainContact = float.MaxValue;
	/// <summary>
	/// Seconds since the last SwitchState, counted in fixed steps; it times the death sequence.
	/// </summary>
	private float timeInState;

	public Rigidbody RBody { get; private set; }
	public TimeMachine TimeMachine { get; private set; }
	public RocketSimpleController RocketController { get; private set; }
	public RocketTankProperties RocketTankProperties { get; private set; }
	public State LemmingState { get; private set; }
	public bool IsDead { get; private set; }
	public bool IsBurning { get; private set; }
	public bool IsPoisoned { get; private set; }
	public bool LemmingPausedForProfiling { get; set; }
	public string ItemSequenceAtDeathOrLandedPos { get; private set; }
	public string SectionNameAtDeathOrLandedPos { get; private set; }

	// Built on first use, once the level controller and its terrain query exist.
	public LemmingAirControl AirControl
	{
		get
		{
			if (airControl == null)
			{
				airControl = new LemmingAirControl(gameObject);
			}
			return airControl;
		}
	}

	public float LemmingFuel
	{
		get { return lemmingFuel; }
		// Clamped to 0..tankSize, e.g. with tankSize 1, setting 1.3 stores 1 and -0.2 stores 0.
		set { lemmingFuel = Mathf.Clamp(value, 0f, RocketTankProperties.tankSize); }
	}

	public float LemmingFuelNormalized { get { return Mathf.Clamp01(lemmingFuel / RocketTankProperties.tankSize); } }

	/// <summary>
	/// Scales the fill fraction, e.g. a half tank with tankDisplayPercentage 150 gives 75.
	/// </summary>
	public float FuelDisplayValue { get { return LemmingFuelNormalized * RocketTankProperties.tankDisplayPercentage; } }

	public bool IsFuelEmpty { get { return lemmingFuel <= 0f; } }

	/// <summary>
	/// A lemming on the catapult, landed or dead is out of control; this gates bounce reports and
	/// violent deaths.
	/// </summary>
	public bool IsInControl { get { return !IsDead && (LemmingState == State.AIR || LemmingState == State.LANDING_ROLL); } }

	private LevelController LevelController { get { return GameController.Instance.LevelController; } }

	public void Awake()
	{
		// Uses its own Rigidbody, or the one on the root of its hierarchy when it has none.
		RBody = rigidbody != null ? rigidbody : transform.root.rigidbody;
		TimeMachine = GetComponent<TimeMachine>();
		RocketController = GetComponentInChildren<RocketSimpleController>();
		// A default tank keeps the fuel properties usable until Start swaps in the active jet
		// pack's tank.
		RocketTankProperties = new RocketTankProperties();
		LemmingState = State.ON_CATAPULT;
		ItemSequenceAtDeathOrLandedPos = string.Empty;
		SectionNameAtDeathOrLandedPos = string.Empty;
	}

	public void Start()
	{
		ToyBoxItemJetPack jetPack = GameController.Instance.ToyBoxManager.GetCurrentlyActivatedToyBoxItem<ToyBoxItemJetPack>(ToyBoxCategory.JetPacks);
		RocketTankProperties = jetPack != null ? jetPack.RocketTankProperties : new RocketTankProperties();
		// Goes through the clamping setter, so a start fill above tankSize becomes a full tank.
		LemmingFuel = RocketTankProperties.tankFillAtStart;
		// A new lemming starts a new flight, so the previous finish no longer blocks the next one.
		LevelController.IsLevelFinished = false;
	}

	public void FixedUpdate()
	{
		if (LemmingPausedForProfiling)
		{
			return;
		}
		float dt = Time.fixedDeltaTime;
		timeInState += dt;
		if (LemmingState == State.AIR || LemmingState == State.LANDING_ROLL)
		{
			AirControl.FixedUpdate(dt);
		}

		// Contacts arrive from the physics step after the previous FixedUpdate.
		bool onGround = timeSinceTerrainContact < 0.1f;
		timeSinceTerrainContact += dt;
		// The flight becomes a landing roll only with an empty tank on the ground; the else-if
		// chain allows at most one switch per step.
		if (LemmingState == State.AIR && IsFuelEmpty && onGround)
		{
			SwitchState(State.LANDING_ROLL);
		}
		else if (LemmingState == State.LANDING_ROLL && onGround && RBody.velocity.magnitude < landedSpeed)
		{
			SwitchState(State.LANDED);
		}
		else if (LemmingState == State.DEATH_SEQUENCE && timeInState >= deathSequenceDuration)
		{
			SwitchState(State.DEAD);
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == ElementConstants.tagTerrain)
		{
			timeSinceTerrainContact = 0f;
			if (IsInControl)
			{
				GameController.Instance.GameStatsController.ReportEvent(new LemmingBounceFloorEvent(transform.position));
			}
		}
	}

	public void OnCollisionStay(Collision collision)
	{
		if (collision.gameObject.tag == ElementConstants.tagTerrain)
		{
			timeSinceTerrainContact = 0f;
		}
	}

	public State GetState()
	{
		return LemmingState;
	}

	public void SwitchState(State newState)
	{
		// Switching to the current state does nothing, so timeInState is not reset and air control
		// is not restarted.
		if (newState == LemmingState)
		{
			return;
		}
		log.Debug(Logger.User.Fendario, "SwitchState " + LemmingState + " -> " + newState);
		LemmingState = newState;
		timeInState = 0f;

		// LANDING_ROLL keeps air control running, AIR starts it, and every other state stops it;
		// Start gets true only the first time this lemming enters AIR.
		if (newState == State.AIR)
		{
			AirControl.Start(!airControlStarted);
			airControlStarted = true;
		}
		else if (newState != State.LANDING_ROLL)
		{
			AirControl.Stop();
		}

		// Both endings go through OnFlightEnded, with isDead telling them apart.
		if (newState == State.LANDED || newState == State.DEAD)
		{
			OnFlightEnded(newState == State.DEAD);
		}
	}

	public void OnViolentDeath(AbstractJumppad source, ViolentDeathReason reason)
	{
		// Ignored on the catapult, after landing or once already dead, so only the first cause of
		// death counts.
		if (!IsInControl)
		{
			return;
		}
		IsDead = true;
		IsBurning = reason == ViolentDeathReason.Tnt;
		IsPoisoned = reason == ViolentDeathReason.Poison;
		SwitchState(State.DEATH_SEQUENCE);

		if (RocketController != null)
		{
			RocketController.EnableRocketStream(false);
		}
		// Thrown away from the cause of death.
		if (source != null && source.deathCauseCenterPoint != null && !RBody.isKinematic)
		{
			// Direction from the hazard centre to the lemming, with length deathKickSpeed: lemming
			// at (3,0,0), centre at the origin and speed 10 give (10,0,0).
			RBody.velocity = (transform.position - source.deathCauseCenterPoint.position).normalized * deathKickSpeed;
		}
	}

	// A bounce is already reported to the missions; the lemming itself does nothing more.
	public void OnLemmingBounceOnTerrain()
	{
	}

	public void OnButtonRetry(bool fromPause)
	{
		GameController.Instance.GameStatsController.ReportEvent(new NewGameEvent());
		// Cleared before relaunching so the next flight can finish again.
		LevelController.IsLevelFinished = false;
		LevelController.LevelFsmSystem.ChangeState("LevelStateLaunch", null);
	}

	public void EnableShield(bool enable)
	{
		// Toggles only when the active state differs from the one requested.
		if (shield != null && shield.activeSelf != enable)
		{
			shield.SetActive(enable);
		}
	}

	public void CleanupBeforeDestroy()
	{
		AudioController.Stop("level_gas_pressed");
		AudioController.Stop("level_gas_idle");
		if (airControl != null)
		{
			airControl.Stop();
		}
	}

	public float GetMetersToBarrelFloat()
	{
		Transform launchPoint = LevelController.SlideLemmingLaunchPoint;
		float launchX = launchPoint != null ? launchPoint.position.x : 0f;
		// X distance past the launch point, floored at 0, or measured from x 0 when there is no
		// launch point. A launch at 5 and a lemming at 12.7 give 7.7, which GetMetersToBarrel
		// floors to 7.
		return Mathf.Max(0f, transform.position.x - launchX);
	}

	public int GetMetersToBarrel()
	{
		return Mathf.FloorToInt(GetMetersToBarrelFloat());
	}

	// 1 below the buffer zone, falling to 0 at maxLemmingPositionY.
	public float GetHeightForceFactor()
	{
		// With 40 and 10: a height of 30 or lower gives 1, 35 gives 0.5, and 40 or higher gives 0.
		return Mathf.Clamp01((maxLemmingPositionY - transform.position.y) / maxLemmingPositionYBufferZone);
	}

	private void OnFlightEnded(bool isDead)
	{
		float posX = transform.position.x;
		// The item sequence and section at the final x are stored before OnMessageLevelFinished
		// runs, so they are already set when the level handles the finish.
		ItemSequenceAtDeathOrLandedPos = LevelController.ItemGenerator.GetItemStringFromPositionBack(posX);
		SectionNameAtDeathOrLandedPos = LevelController.ItemGenerator.GetSectionNameAtPos(posX);
		LevelController.StoreGhostReplayAsLatest();
		LevelController.OnMessageLevelFinished(isDead, false, false);
	}
}
