using System;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// The airplane controls
/// </summary>
public class LemmingAirControl
{
    protected static readonly Logger log = new Logger(typeof(LemmingAirControl));

    // if this value or less is received from the <see cref="AirControlInput"/>, the lemming will not steer up
    private const float steerUpThreshold = 0.05f;
    private const float rotationSpeedHovering = 3f;
    private const float rotationSpeedUp = 3f;
    private const float rotationSpeedDown = 10f;

    // lower height of the hovering range above the terrain
    private const float hoverHeightLower = 0.25f;

    // the upper height where the lemming will not hover anymore
    private const float hoverHeightUpper = 1f;

    // used to distinguish between the lemming being low to ground and high above ground
    private const float hoverRotationHeight = 4f;
    private const float hoverRotationHeightNoFuel = 8f;

    /// <summary>
    /// Fixed nose-up orientation, used when steering up, before launch and near the ground.
    /// </summary>
    private static Quaternion rotationPointUp = new Quaternion(0.2217036f, 0.6443218f, -0.2031539f, 0.7031538f);

    // seconds to wait with updating the lemming
    // this is needed because when Start() is called, the lemming still has 0 velocity.
    // after the delay, velocity is set in X-direction in order to simulate the launcher
    private const float startDelay = 0.05f;

    private Transform lemmingTransform;

    private bool isStarting = false;
    private bool active = false;

    private Rigidbody rBody;

    private float originalDrag;
    private float timeSinceStart;

    private Vector3 controlForce = Vector3.zero;
    private Quaternion lemmingSteerRotation = new Quaternion();

    public static int debugAirControlUpdateBreak = -1;

    public enum LemmingAirControlState
    {
        Regular,
        AfterPowerup,
    }

    
    public AirControlInput AirControlInput
    {
        get;
        private set;
    }

    float ForceFactorDownPowerUp
    {
        get;
        set;
    }

    float PowerUpDrag
    {
        get;
        set;
    }

    LemmingBaseBehavior LemmingBaseBehavior
    {
        get; set;
    }

    LemmingAirControlState ControlState
    {
        get;
        set;
    }

    ITerrainQuery TerrainQuery
    {
        get;
        set;
    }

    float SteerUpTime
    {
        get;
        set;
    }

    float SteerDownTime
    {
        get;
        set;
    }

    float DragFadeValueStart
    {
        get;
        set;
    }

    float DragFadeValueEnd
    {
        get;
        set;
    }

    float DragFadeStartTimeAbs
    {
        get;
        set;
    }

    float DragFadeDuration
    {
        get;
        set;
    }

    float TimeSinceStartOfLemmingFlight
    {
        get;
        set;
    }

    /// <summary>
    /// SetLemming must run first because the drag fields read rBody.
    /// </summary>
    public LemmingAirControl(GameObject lemming)
    {
        SetLemming(lemming);
        TerrainQuery = GameController.Instance.LevelController.TerrainQuery;
        ControlState = LemmingAirControlState.Regular;
        DragFadeDuration = 1f;
        DragFadeValueStart = rBody.drag;
        DragFadeValueEnd = rBody.drag;
        // Start time placed further back than the fade duration, so no fade is running at first.
        DragFadeStartTimeAbs = Time.time - DragFadeDuration - 1f;
        SteerUpTime = 0f;
        SteerDownTime = 0f;
        TimeSinceStartOfLemmingFlight = 0f;

        this.AirControlInput = new AirControlOuyaUnityInput();

        this.controlForce = new Vector3(0, 0, 0);
        originalDrag = rBody.drag;
    }

    public void SetLemming(GameObject lemming)
    {
        LemmingBaseBehavior = lemming.GetComponent<LemmingBaseBehavior>();
        rBody = LemmingBaseBehavior.RBody;
        lemmingTransform = lemming.transform;
    }

    // this needs to be called by a component
    public void FixedUpdate(float deltaTime)
    {
        InternalFixedUpdate(deltaTime);
    }

    void InternalFixedUpdate(float deltaTime)
    {
        // Until Start is called, or after Stop, nothing is applied.
        if (!active) return;
        timeSinceStart += deltaTime;
        if (timeSinceStart < startDelay) return;

        if (isStarting)
        {
            // Angular velocity cannot be set on a kinematic body, hence the check.
            if (!rBody.isKinematic)
            {
                rBody.angularVelocity = new Vector3(0f, 0f, 0f);
            }

            isStarting = false;
        }

        LevelController lvlCtrl = GameController.Instance.LevelController;

        var steeringForce = AirControlInput.GetSteering();

        //
        // below the threshold the lemming steers down fully
        //
        if (steeringForce < steerUpThreshold)
        {
            steeringForce = -1f;
        }

        if (steeringForce > steerUpThreshold)
        {
            if (!AudioController.IsPlaying("level_gas_pressed"))
            {
                AudioController.Play("level_gas_pressed");
            }

            SteerUpTime += Time.deltaTime;
            SteerDownTime = 0f;
        }
        else
        {
            if (AudioController.IsPlaying("level_gas_pressed"))
            {
                AudioController.Stop("level_gas_pressed");
            }

            SteerUpTime = 0f;
            SteerDownTime += Time.deltaTime;
        }

        // No fuel is used while the forward boost is active.
        if (!lvlCtrl.IsForwardBoostActive && LemmingBaseBehavior.LemmingFuel > 0)
        {
            if (steeringForce > steerUpThreshold)
            {
                // Fuel use while steering up scales with the input; e.g. input 0.5 for 0.02 s uses
                // 0.01 times the steering rate.
                LemmingBaseBehavior.LemmingFuel -= Time.deltaTime*
                                                   LemmingBaseBehavior.fuelLostPerSecondSteering*
                                                   steeringForce;
            }
            else
            {
                LemmingBaseBehavior.LemmingFuel -= Time.deltaTime*LemmingBaseBehavior.fuelLostPerSecond;
            }

            if (LemmingBaseBehavior.LemmingFuel <= 0 && LemmingBaseBehavior.IsInControl)
            {
                // Running out of fuel while in control snaps drag to 1.25 without a fade.
                SetDrag(1.25f, 0f);
            }
        }

        if (ControlState == LemmingAirControlState.Regular)
        {
            float dragValue = originalDrag;

            if (!LemmingBaseBehavior.IsFuelEmpty && steeringForce > steerUpThreshold)
            {
                dragValue = LemmingBaseBehavior.dragWhileSteering;
            }
            else
            {
                dragValue = originalDrag;
            }

            // Without fuel the regular drag is left alone, keeping the drag set at fuel-out.
            if (!LemmingBaseBehavior.IsFuelEmpty)
            {
                if (dragValue > rBody.drag)
                {
                    // Rising and falling drag use separate fade times.
                    SetDrag(dragValue, LemmingBaseBehavior.dragIncreaseFadeTime);
                }
                else
                {
                    SetDrag(dragValue, LemmingBaseBehavior.dragDecreaseFadeTime);
                }
            }
        }
        else
        {
            // A negative power-up drag leaves the drag unchanged.
            if ((PowerUpDrag >= 0) && (!this.LemmingBaseBehavior.IsFuelEmpty))
            {
                SetDrag(PowerUpDrag, 0);
            }

            if (!this.LemmingBaseBehavior.IsFuelEmpty &&
                (steeringForce > steerUpThreshold))
            {
                // player is steering again -> reset control
                this.ControlState = LemmingAirControlState.Regular;
            }
        }

        if (this.AirControlInput.GetPowerMoveUp())
        {
            lvlCtrl.RequestPowerMoveUp();
        }
        else if (this.AirControlInput.GetPowerMoveDown())
        {
            lvlCtrl.RequestPowerMoveDown();
        }

        // Upward force grows the longer the player holds up.
        float forceFactorUp = this.LemmingBaseBehavior.airControlForceUp +
                              SteerUpTime*LemmingBaseBehavior.forceUpIncreasePerSecond;

        float forceFactorDown = this.LemmingBaseBehavior.airControlForceDown +
                                SteerDownTime*LemmingBaseBehavior.forceDownIncreasePerSecond;

        if (ControlState == LemmingAirControlState.AfterPowerup)
        {
            forceFactorDown = ForceFactorDownPowerUp;
        }

        float forceFactorForward = LemmingBaseBehavior.airControlForceForward;

        forceFactorUp *= LemmingBaseBehavior.GetHeightForceFactor();

        if (LemmingBaseBehavior.IsFuelEmpty)
        {
            // no forward and up force without fuel
            forceFactorUp = 0;
            forceFactorForward = 0;
        }

        controlForce = Vector3.zero;

        // Steering is either -1 or above the threshold at this point, so only these two branches
        // can apply.
        if (steeringForce < -steerUpThreshold)
        {
            controlForce.y = steeringForce*forceFactorDown*deltaTime;
        }
        else if (steeringForce > steerUpThreshold)
        {
            controlForce.y = steeringForce*forceFactorUp*deltaTime;
            controlForce.x = steeringForce*forceFactorForward*deltaTime;
        }

        rBody.AddForce(controlForce);

        // Angular velocity is cleared every step because the orientation is set directly below.
        if (!rBody.isKinematic)
        {
            rBody.angularVelocity = new Vector3(0f, 0f, 0f);
        }

        float lemmingHeight = rBody.position.y - TerrainQuery.GetHeight(rBody.position.x, 0f);

        if (!LemmingBaseBehavior.IsFuelEmpty)
        {
            // 1 at 0.25 above terrain, 0 at 1.0, above 1 lower down; e.g. height 0.625 gives 0.5
            // and a lift of 1750.
            float hoverFactor = 1f - (lemmingHeight - hoverHeightLower)/(hoverHeightUpper - hoverHeightLower);

            float hoverForceAmount = Mathf.Lerp(1500.0f, 2000.0f, hoverFactor);

            if (lemmingHeight < hoverHeightUpper)
            {
                rBody.AddForce(new Vector3(0, hoverForceAmount, 0)*Time.deltaTime, ForceMode.Acceleration);

                // Falling speed is damped more the closer to the ground; hoverFactor 1 or more
                // stops the fall completely.
                if (rBody.velocity.y < 0f)
                {
                    var dampingFactor = 1f - Mathf.Pow(Mathf.Clamp01(hoverFactor), 0.33f);
                    rBody.velocity = rBody.velocity.NewSetY(rBody.velocity.y*dampingFactor);
                }
            }
        }

        FixedUpdateLemmingRotation(steeringForce, lemmingHeight);

        FixedUpdateDragFade();
    }

    /// <summary>
    /// Blends the drawn orientation between nose-up near ground and the flight direction higher up.
    /// </summary>
    void FixedUpdateLemmingRotation(float steering, float lemmingHeight)
    {
        LevelController lvlCtrl = GameController.Instance.LevelController;

        // use steering up or down?
        float rotationSpeed = 0f;
        if (steering > steerUpThreshold)
        {
            rotationSpeed = rotationSpeedUp;
        }
        else
        {
            rotationSpeed = rotationSpeedDown;
        }

        // standard fuel check to see if something else uses the steering controls
        bool drift = LemmingBaseBehavior.IsFuelEmpty;

        // additional checks for the drifting
        Quaternion targetSteerRotation = Quaternion.identity;

        if (!drift)
        {
            // not drifting because:
            // 1) player is steering
            // or
            // 2) lemming is not launched yet
            if (steering > steerUpThreshold || !lvlCtrl.IsLemmingLaunched)
            {
                targetSteerRotation = rotationPointUp;
            }
        }

        // Target is the velocity direction when drifting or when launched and not steering up.
        if (!targetSteerRotation.Equals(rotationPointUp))
        {
            // set the target rotation to the forward movement direction
            var moveDirection = new Vector3(0f, 1f, 0f);
            var velocity = rBody.velocity;
            var velocitySqrMagnitude = velocity.sqrMagnitude;
            // At zero velocity normalizing is undefined, so the default up direction is kept.
            if (velocitySqrMagnitude > Single.Epsilon)
            {
                moveDirection = velocity.normalized;

                if (drift)
                {
                    // default angle when no steering and no fuel in the tank
                    var dropAngle = -0.35f;

                    // restrict the downward angle to a maximum
                    if (moveDirection.y < dropAngle)
                    {
                        moveDirection = moveDirection.NewSetY(dropAngle);
                        moveDirection.Normalize();
                    }
                }
            }

            Vector3 up = Vector3.Cross(moveDirection, new Vector3(0, 0, 1f));
            targetSteerRotation = Quaternion.LookRotation(moveDirection, up);

            // Only the pitch is kept; yaw is fixed at 85 degrees and roll at 0.
            targetSteerRotation = Quaternion.Euler(targetSteerRotation.eulerAngles.x + 90f, 85f, 0f);
        }

        // get the height factor
        float normalizedHeight = 0f;
        if (drift)
        {
            // Without fuel the blend needs twice the height; e.g. 4 m gives 0.25 here against 0.75
            // with fuel.
            normalizedHeight = Mathf.Clamp01(lemmingHeight/hoverRotationHeightNoFuel - hoverHeightLower);
        }
        else
        {
            normalizedHeight = Mathf.Clamp01(lemmingHeight/hoverRotationHeight - hoverHeightLower);
        }

        // lerp steer rotation towards target
        lemmingSteerRotation = Quaternion.Lerp(lemmingSteerRotation, targetSteerRotation,
            Time.deltaTime*rotationSpeed);

        // lerp current rotation towards rotation up by weighting it against the steering rotation (result of current and target rotation)
        lemmingTransform.rotation = Quaternion.Lerp(rotationPointUp, lemmingSteerRotation, normalizedHeight);
    }

    /// <summary>
    /// Input starts only on the first start; each start re-arms the start delay.
    /// </summary>
    public void Start(bool firstStart)
    {
        if (firstStart)
        {
            AirControlInput.Start();
        }

        isStarting = true;
        timeSinceStart = 0;
        active = true;
    }

    public void Stop()
    {
        active = false;
    }

    public void SetStateAfterPowerUp(float forceDown, float drag)
    {
        this.ControlState = LemmingAirControlState.AfterPowerup;
        this.ForceFactorDownPowerUp = forceDown;
        this.PowerUpDrag = drag;
    }

    /// <summary>
    /// A zero fade duration applies the drag at once; requests matching the current target are
    /// ignored so a running fade is not restarted.
    /// </summary>
    void SetDrag(float newDrag, float fadeDuration = 0)
    {
        if (Mathf.Abs(newDrag - DragFadeValueEnd) <= Single.Epsilon)
        {
            // already on target drag value. don't do anything
        }
        else
        {
            if (Mathf.Abs(fadeDuration) < Single.Epsilon)
            {
                // use 0 or a very small value - the drag value is applied immediately
                this.rBody.drag = newDrag;

                // however, we need to set some fade variables as if it was faded already, so we can update, set the end value as new start value and so on
                DragFadeDuration = 1f;
                // Start and end are equal so the fade step keeps the new drag.
                DragFadeValueStart = rBody.drag;
                DragFadeValueEnd = rBody.drag;

                // the start time lies before the fade duration, so the fade counts as finished
                DragFadeStartTimeAbs = Time.time - DragFadeDuration - 1f;
            }
            else
            {
                StartDragFade(newDrag, fadeDuration);
            }
        }
    }

    void StartDragFade(float targetFadeValue, float fadeDuration)
    {
        // Guards the division by DragFadeDuration in FixedUpdateDragFade.
        if (fadeDuration < float.Epsilon)
        {
            log.Error(
                Logger.User.Fendario,
                "fadeDuration < float.Epsilon. Not starting drag fade. Make sure a value larger than 0 is given to prevent a division by zero exception.");
            return;
        }

        DragFadeValueStart = rBody.drag;
        DragFadeValueEnd = targetFadeValue;
        DragFadeDuration = fadeDuration;
        DragFadeStartTimeAbs = Time.time;
    }

    void FixedUpdateDragFade()
    {
        // t runs from 0 to 1 over the fade; e.g. 0.5 s into a 2 s fade gives 0.25.
        float t = (Time.time - DragFadeStartTimeAbs) / DragFadeDuration;

        if (t >= 0f && t <= 1f) // just fade over the full time period
        {
            this.rBody.drag = Mathf.Lerp(this.DragFadeValueStart, this.DragFadeValueEnd, t);
        }

        // Past the end the target drag is held, overriding other drag changes unless a new fade
        // starts.
        if (t > 1f)
        {
            this.rBody.drag = this.DragFadeValueEnd;
        }
    }

    public void OnGUI()
    {
    }

    public void OnMessageLemmingFlightStarted()
    {
        this.TimeSinceStartOfLemmingFlight = 0f;
    }
}
