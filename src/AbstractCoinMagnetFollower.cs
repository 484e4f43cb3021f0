/*
 * Pulls a pickup toward the level's game character once the character comes within a magnet radius
 * of the pickup's spawn point, shrinking it on the way and passing events to subclasses through
 * the virtual On* hooks. The game controller, level controller and character are held in static
 * members, so every follower shares them. Awake records the original scale, Start calls Reset to
 * restore per-follower state, and each Update does several things in turn. It captures the spawn
 * position after a Reset, applies the level's magnet powerup once, and moves the follower until t
 * reaches 1, when it disables itself. SetFollowBehaviour chooses the radius and catch time.
 */
using UnityEngine;

public abstract class AbstractCoinMagnetFollower : MonoBehaviour
{
	public enum CoinFollowBehaviour
	{
		NoPowerup = 0,
		PowerupLowRange,
		PowerupMidRange,
		PowerupHighRange,
		PowerupUltraRange
	}
	
	/// <summary>
	/// Closer than this, the follower counts as touching the character; the particle effect starts
	/// and the touch hook is reported once.
	/// </summary>
	private const float touchDistance = 0.6f;
	
	/// <summary>
	/// Magnet radii measured from the spawn position: 1.5, 3, 5, 8 and 11 units for normal through
	/// ultra.
	/// </summary>
	private static readonly float coinMagnetDistanceNormal = 150 * 0.01f;
	private static readonly float coinMagnetDistancePowerupLow = 300 * 0.01f;
	private static readonly float coinMagnetDistancePowerupMid = 500 * 0.01f;
	private static readonly float coinMagnetDistancePowerupHigh = 800 * 0.01f;
	private static readonly float coinMagnetDistancePowerupUltra = 1100 * 0.01f;
	
	/// <summary>
	/// Catch times in seconds until t reaches 1; they are kept as inverses so t = FollowTime *
	/// inverse. For example, a normal catch time of 0.075 s gives an inverse of about 13.33, so
	/// 0.0375 s into a follow t = 0.5.
	/// </summary>
	private static readonly float coinMagnetCatchTimePowerup = 1f;
	private static readonly float coinMagnetCatchTimeNormal = 0.075f;
	private float coinMagnetDistance = coinMagnetDistanceNormal;
	private float coinMagnetCatchTimeInverse = 1/coinMagnetCatchTimeNormal;
	
	protected static readonly Logger log = new Logger( typeof( AbstractCoinMagnetFollower ));
	
	private static GameController gameController = null;
	private static LevelController levelController = null;
	
	private Vector3 OriginalLocalScale { get; set; }
	
	protected Vector3 FollowerSpawnPosition { get; set; }
	/// <summary>
	/// Static, so one character reference serves all followers; Reset replaces it only when the
	/// level's character object changes.
	/// </summary>
	private static LemmingBaseBehavior LemmingBaseBehavior { get; set; }
	private static Transform LemmingTransform { get; set; }	
	protected Transform ThisTransform { get; set; }
	
	private float FollowTime { get; set; }
	
	
	/// <summary>
	/// Keeps OnFollowTouchedLemming to one call per follow, although the touch test passes on every
	/// frame spent within range.
	/// </summary>
	private bool FollowTouchReported { get; set; }	
	
	public bool FollowLemming { get; set; }
	
	private CoinFollowBehaviour followBehaviour = CoinFollowBehaviour.NoPowerup;
	private CoinFollowBehaviour FollowBehaviour { get { return followBehaviour; } set { followBehaviour = value; } }
	
	private bool CoinMagnetEnabled { get; set;  }
	
	/// <summary>
	/// Set by Reset so that the next Update reads the position the follower has then, rather than
	/// the one it had at Reset.
	/// </summary>
	private bool InvalidateSpawnPosition { get; set; }
	
	public ParticleSystem followerCaughtParticleFX;

	public Renderer mainRenderer;


	
	protected static GameController GameController
	{
		get
		{
			if (gameController == null)
			{
				gameController = global::GameController.Instance;
			}
			
			return gameController;
		}
	}
	
	/// <summary>
	/// Stays null, and is looked up again on each access, until a GameController exists.
	/// </summary>
	protected static LevelController LevelController
	{
		get
		{
			if( levelController == null && GameController != null)
			{
				levelController = GameController.LevelController;
			}
			
			return levelController;
		}
	}
	
	/// <summary>
	/// The scale is captured before any shrinking, so Reset can restore it after a follow.
	/// </summary>
	public void Awake ()
	{
		OriginalLocalScale = transform.localScale;
		OnAwake ();
	}
	
	public void Start ()
	{
		Reset ();
	}
	
	protected void Reset ()
	{ 
		// Requires LevelController and its GameCharacter to be non-null, since both are
		// dereferenced here; the comparison is by reference.
		if (LemmingBaseBehavior != LevelController.GameCharacter)
		{
			LemmingBaseBehavior = LevelController.GameCharacter;
			LemmingTransform = LemmingBaseBehavior.transform;
		}
		
		CoinMagnetEnabled = false;
		
		ThisTransform = transform;
		FollowerSpawnPosition = ThisTransform.position;
		ThisTransform.localScale = OriginalLocalScale;
		FollowTime = 0f;
		FollowTouchReported = false;
		FollowLemming = false;
		
		InvalidateSpawnPosition = true;
	}
	
	
	
	public void Update ()
	{		
		// Disabling does not stop the rest of this frame's Update, so it returns too: a coin caught
		// after the finish would count after the run was credited and sent.
		if (LevelController.IsLevelFinished)
		{
			enabled = false;
			return;
		}
		
		if (InvalidateSpawnPosition)
		{
			FollowerSpawnPosition = ThisTransform.position;
			InvalidateSpawnPosition = false;
		}
		
		// Magnet settings are applied once per Reset; if the powerup switches off later, the
		// normal radius is not restored until SetFollowBehaviour runs again.
		if (CoinMagnetEnabled == false && LevelController.IsCoinMagnetPowerupEnabled)
		{
			SetFollowBehaviour (LevelController.CoinMagnetBehaviour);
			CoinMagnetEnabled = true;
		}
		
		
		// Distance is taken from the spawn position, not the current one, so moving the follower
		// does not change the test. Once FollowLemming is set, it stays set until Reset, even if
		// the character leaves the radius.
		float distanceToLemming = Vector3.Distance (FollowerSpawnPosition, LemmingTransform.position);
		
		if (distanceToLemming <= coinMagnetDistance)
		{
			if (FollowLemming == false)
			{
				OnFollowStarted();
			}
			
			FollowLemming = true;
		}
		
		if (FollowLemming)
		{
			FollowTime += Time.deltaTime;
			// Lerp starts from the current position each frame, and t grows, so the gap closes
			// faster than linearly. Vector3.Lerp clamps t, so at t >= 1 the follower sits exactly
			// on the character.
			float t = FollowTime * coinMagnetCatchTimeInverse;
			
			ThisTransform.position = Vector3.Lerp (ThisTransform.position, LemmingTransform.position, t);
			// Scale drops to 25% of the original at t = 1 and no further.
			ThisTransform.localScale = OriginalLocalScale * (1 - Mathf.Min(t, 1f) * 0.75f);
			
			// Has been caught by Lemming?
			if( Vector3.Distance( ThisTransform.position, LemmingTransform.position ) < touchDistance ) 
			{
				// The isPlaying check stops the effect from restarting on every frame spent in
				// touch range.
				if (followerCaughtParticleFX != null && followerCaughtParticleFX.isPlaying == false)
				{
					followerCaughtParticleFX.Play ();
				}
				
				if (FollowTouchReported == false)
				{
					OnFollowTouchedLemming();
					FollowTouchReported = true;
				}
			}
					
			// Checking enabled keeps OnFollowFinished from running for a follower already disabled
			// in this frame.
			if (t >= 1 && enabled == true)
			{
				// At t >= 1 the position equals the character's, so the touch branch above has
				// already run in this frame; OnFollowTouchedLemming therefore always precedes
				// OnFollowFinished.
				enabled = false;
				OnFollowFinished();
				
				if (mainRenderer != null)
				{
					mainRenderer.enabled = false;
				}
			}
		}
		
		// Runs on every frame that passes the finish check, including the frame in which the
		// follower disables itself.
		OnUpdate ();
		
	}
	
	protected virtual void OnAwake ()
	{ }
	
	protected virtual void OnFollowStarted()
	{ }
	
	protected virtual void OnUpdate()
	{ }
	
	protected virtual void OnFollowTouchedLemming()
	{ }
	
	protected virtual void OnFollowFinished()
	{ }
	

	
	/// <summary>
	/// All powerup ranges share the 1 s catch time and differ only in radius. NoPowerup restores
	/// 1.5 units and 0.075 s. A value outside the enum is stored but leaves the radius and time
	/// unchanged.
	/// </summary>
	public void SetFollowBehaviour (CoinFollowBehaviour followBehaviour)
	{
		FollowBehaviour = followBehaviour;
		
		switch (followBehaviour)
		{
			case CoinFollowBehaviour.PowerupLowRange:
			{
				coinMagnetDistance = coinMagnetDistancePowerupLow;
				coinMagnetCatchTimeInverse = 1/coinMagnetCatchTimePowerup;
				
				break;
			}
			
			case CoinFollowBehaviour.PowerupMidRange:
			{
				coinMagnetDistance = coinMagnetDistancePowerupMid;
				coinMagnetCatchTimeInverse = 1/coinMagnetCatchTimePowerup;
				
				break;
			}
	
			case CoinFollowBehaviour.PowerupHighRange:
			{
				coinMagnetDistance = coinMagnetDistancePowerupHigh;
				coinMagnetCatchTimeInverse = 1/coinMagnetCatchTimePowerup;
				
				break;
			}
	
			case CoinFollowBehaviour.PowerupUltraRange:
			{
				coinMagnetDistance = coinMagnetDistancePowerupUltra;
				coinMagnetCatchTimeInverse = 1/coinMagnetCatchTimePowerup;
				
				break;
			}

			case CoinFollowBehaviour.NoPowerup:
			{
				coinMagnetDistance = coinMagnetDistanceNormal;
				coinMagnetCatchTimeInverse = 1/coinMagnetCatchTimeNormal;
	
				break;
			}
		}
	}
}
