/*
 * Switches the flight in and out of slow motion by changing Unity's time scale and fixed physics
 * step, and drives the "Clock" object's movement mode and ticking sound. It reports the remaining
 * slow-motion time from ForetimeStorage. Leaving slow motion restores normal timing and, by
 * default, re-enables the plane's physics with the velocity it had before impact.
 */
using UnityEngine;

public class TimeMachine : MonoBehaviour {
	
    private bool inSlowMotion = false;
    public float slowMotionSpeed = 0.2f;
    public float slowMotionFixedDeltaTimeFactor = 0.02f;
    public float mouseMoveRange = 480.0f;
    public float maxSlowMotionTime = 9999.0f;
    
    private ForetimeStorage foretimeStorage = null;
    private LevelStateFlightController levelStateFlightController = null;
    
    public GUISkin guiSkin;
    public AudioClip tickTackClock;
    
	/// <summary>
	/// Caches ForetimeStorage from the same GameObject and the flight state controller. The
	/// LevelStateFlightController property fetches the controller again if this lookup gave null.
	/// </summary>
	public void Start () {
        this.foretimeStorage = this.gameObject.GetComponent("ForetimeStorage") as ForetimeStorage;
        this.levelStateFlightController = GameController.Instance.LevelController.LevelFsmSystem.GetStateController("LevelStateFlight") as LevelStateFlightController;
	}
    
    public bool InSlowMotion
    {
        get { return this.inSlowMotion; }
        private set { this.inSlowMotion = value; }
    }

    public ForetimeStorage ForetimeStorage
    {
        get { return this.foretimeStorage; }
    }
    
    public LevelStateFlightController LevelStateFlightController
    {
        get 
        {
            if (this.levelStateFlightController == null)
            {
                this.levelStateFlightController = GameController.Instance.LevelController.LevelFsmSystem.GetStateController("LevelStateFlight") as LevelStateFlightController;
            }
            return this.levelStateFlightController; 
        }
    }
	
	public void SetSlowMotionEnabled(bool enable, bool setIsKinematic = true)
	{
            // Does nothing when already in the requested state, so the clock sound and physics are
            // not reset twice.
            if (this.InSlowMotion != enable)
            {
                if (enable)
                    this.ActivateSlowMotion();
                else
                    this.DeactivateSlowMotion(setIsKinematic);
            }
    }
    
    private void ActivateSlowMotion()
    {
        Time.timeScale = this.slowMotionSpeed;
        // Scales the physics step along with time. With the defaults, 0.02 × 0.2 = 0.004 game
        // seconds per step, which at a time scale of 0.2 is still 0.02 real seconds, or 50 steps
        // per real second.
        Time.fixedDeltaTime = this.slowMotionFixedDeltaTimeFactor * this.slowMotionSpeed;
        this.InSlowMotion = true;
        this.UpdateClockSpeed();
        this.SetClockSoundEnabled(true);
    }
        
    private void DeactivateSlowMotion(bool setIsKinematic = true)
    {
        Time.timeScale = 1.0f;
        // Restores normal speed and a 0.02-second physics step, the same base value as the default
        // slow-motion factor.
        Time.fixedDeltaTime = 0.02f;
        this.InSlowMotion = false;
        this.UpdateClockSpeed();
        this.SetClockSoundEnabled(false);
        
        if (this.LevelStateFlightController != null)
        {
            // The velocity is read before the physics is toggled and reassigned after it is
            // re-enabled. Angular velocity is zeroed even when setIsKinematic is false.
            Vector2 newTimedVelocity = this.LevelStateFlightController.PrevPlanePhysics.TimedVelocityAfterLastUpdateBeforeImpact;
            this.LevelStateFlightController.PrevPlanePhysics.AngularVelocity = 0.0f;
            
            if (setIsKinematic)
            {
                this.LevelStateFlightController.PrevPlanePhysics.SetKinematic(false, true);
                
                this.LevelStateFlightController.PrevPlanePhysics.SetEnabled(false);
                this.LevelStateFlightController.PrevPlanePhysics.SetEnabled(true);
                this.LevelStateFlightController.PrevPlanePhysics.Velocity = newTimedVelocity;
            }
            
        }        
        
        
    }
        
    private void HandleTimeManipulation()
    {
    }
    
    private void HandleAudioPitch(float movement)
    {
        if (movement < 0.5) movement = 0.0f;
        else movement = (movement * 2.0f) - 1.0f;
    }
    
    /// <returns>A value between [0.0f; 1.0f]</returns>
    public float GetSlowMotionTimeLeft01()
    {
        // With a maximum of 10 and a stored duration of 4, this gives 0.6. A duration beyond the
        // maximum clamps to 0.
        float timeLeft = this.maxSlowMotionTime - this.ForetimeStorage.GetActiveStorageDuration();
        if (timeLeft < 0.0f)
            timeLeft = 0.0f;
        return timeLeft / this.maxSlowMotionTime;
    }
    
    public void Reload()
    {
        this.foretimeStorage.Reset();
    }
    
    public bool IsInSlowMotion()
    {
        return this.inSlowMotion;
    }
    
    private void UpdateClockSpeed()
    {
        // Looks up "Clock" on every call, so a scene without that object throws here. Slow motion
        // sets Dragging; normal time sets Idle.
        ClockMovement cm = GameObject.Find("Clock").GetComponent<ClockMovement>();
        
        if (this.inSlowMotion)
            cm.SetMovementMode(ClockMovement.ClockMovementMode.Dragging);
        else
            cm.SetMovementMode(ClockMovement.ClockMovementMode.Idle);
    }
    
    private void SetClockSoundEnabled(bool enable)
    {
        GameObject clock = GameObject.Find("Clock");
        if (enable)
        {
            // Delay for fade in or out
            Invoke("DelayPauseUnpause", 0.4f);
        }
        else
        {

            CancelInvoke("DelayPauseUnpause");
            clock.audio.Stop();
        }
    }

    // Starts the clock sound once the delay after entering slow motion has passed.
    private void DelayPauseUnpause()
    {
        GameObject.Find("Clock").audio.Play();
    }
}
