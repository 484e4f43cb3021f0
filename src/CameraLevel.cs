/*
 * Drives the in-level camera from the lemming's rigidbody state each frame. While the lemming is
 * in the air, landing or dying, the camera tracks it closely, pulls back and lowers as the lemming
 * climbs, and keeps a rising floor on its height. That floor keeps the terrain at the lane centre
 * in view. Once the lemming has landed or is dead, it eases to a closer, slower follow and rotates
 * back to identity. Zoom state persists across frames and decays when it has not been raised for
 * half a second. OnCameraEnabled must run before any airborne update, because it sets the lane
 * centre z that the height floor uses.
 */
using System.Linq;
using UnityEngine;

public class CameraLevel : AbstractGameCamera
{
    /// <summary>
    /// Base z distance while airborne, shared by every instance because it is static; zoom pushes
    /// the camera further back from here.
    /// </summary>
    public static float cameraDistanceAir = -15.5f;
    private const float cameraAirMaxY = 1000f;
    private const float cameraAirMinY = -1f;
    private const float cameraLandingMaxY = 100f;
    private const float cameraLandingMinY = -1f;
    private const float cameraDistanceLandingRoll = -10f;
    /// <summary>
    /// Multiplied by deltaTime to form the lerp t; at 60 fps that gives about 6.7, and Vector3.Lerp
    /// clamps t to 1, so the airborne camera effectively snaps to its target.
    /// </summary>
    private const float cameraAirSmoothness = 400f;
    private const float cameraLandingSmoothness = 2f;
    private const float cameraLandingRollSmoothness = 5f;

    private LevelController levelController;
    private LemmingBaseBehavior gameCharacter;
    private Rigidbody rBody;
    private float zLaneCenter;

    #region Accessors

    /// <summary>
    /// Resolved lazily and cached; it stays null and is retried on the next access while
    /// GameController.Instance is missing.
    /// </summary>
    private LevelController LevelController
    {
        get
        {
            if (levelController == null)
            {
                if (GameController.Instance != null)
                {
                    levelController = GameController.Instance.LevelController;
                }
            }
            return levelController;
        }
    }

    private LemmingBaseBehavior GameCharacter
    {
        get
        {
            if (gameCharacter == null)
            {
                if (LevelController != null)
                {
                    gameCharacter = LevelController.GameCharacter;
                }
            }
            return gameCharacter;
        }
    }

    private Rigidbody RBody
    {
        get
        {
            if ((rBody == null) && (GameCharacter != null))
            {
                rBody = GameCharacter.RBody;
            }
            return rBody;
        }
    }

    /// <summary>
    /// Last time the zoom rose or hit its cap; the decay at the end of OnUpdate waits 0.5 s after
    /// this.
    /// </summary>
    private float TimeAtLastCamZoomIncrease { get; set; }
    /// <summary>
    /// Current smoothed zoom amount, 0 to 40; each unit moves the camera 0.4 further back in z.
    /// </summary>
    private float CamZoomFactor { get; set; }
    /// <summary>
    /// Smoothed minimum camera y; it may rise at no more than 1 unit per second but drops
    /// instantly.
    /// </summary>
    private float CamYConstraintFactor { get; set; }

    #endregion

    #region Lifecycle

    protected override void OnStart()
    {
        // Initialize camera position
        transform.position = transform.position.NewSetZ(cameraDistanceAir);

        TimeAtLastCamZoomIncrease = 0.0f;
        CamZoomFactor = 0.0f;
        CamYConstraintFactor = 0.0f;
    }

    public override void OnCameraEnabled()
    {
        // The z of the launch anchor becomes the lane centre that the airborne height floor aims
        // to keep visible.
        LevelStateLaunchController launchStateController = LevelController.LevelFsmSystem.GetStateController("LevelStateLaunch") as LevelStateLaunchController;
        zLaneCenter = launchStateController.launchAnchorPoint.position.z;
    }

    public override void OnCameraTransitionToStarted()
    {
    }

    protected override void OnUpdate()
    {
        // Without a game controller or lemming body there is nothing to follow, so zoom decay is
        // skipped as well.
        if ((GameController.Instance == null) || (RBody == null))
        {
            return;
        }

        // Get the current camera position
        Vector3 cameraLocationTarget = Camera.main.transform.position;

        // For states outside both branches below, this target is built but never applied, so the
        // camera holds still.
        cameraLocationTarget.x = RBody.position.x;
        LemmingBaseBehavior.State state = GameCharacter.LemmingState;

        if ((state == LemmingBaseBehavior.State.AIR) || (state == LemmingBaseBehavior.State.LANDING_ROLL) || (state == LemmingBaseBehavior.State.DEATH_SEQUENCE))
        {
            float lerpFactor = Time.deltaTime * cameraAirSmoothness;
            cameraLocationTarget.x = RBody.position.x + 5.0f;
            cameraLocationTarget.y = Mathf.Clamp(RBody.position.y, cameraAirMinY, cameraAirMaxY);
            cameraLocationTarget.z = cameraDistanceAir;

            // In slow motion, zoom and the height floor are frozen at their current values; the
            // camera still follows x and clamped y.
            if (!GameCharacter.TimeMachine.IsInSlowMotion())
            {
                // Zoom: Increase zoom when lemming's height is above 4.0f
                float heightAbove4 = 0.0f;
                float camZoomTarget = 0.0f;
                // Worked example: at y = 10, heightAbove4 = 6, so the target drops 4.5 and
                // camZoomTarget = 15; from y = 20 upward the target reaches the cap of 40.
                if (RBody.position.y > 4.0f)
                {
                    heightAbove4 = RBody.position.y - 4.0f;
                }
                cameraLocationTarget.y -= 0.75f * heightAbove4;
                camZoomTarget += 2.5f * heightAbove4;
                if (camZoomTarget > 40.0f)
                {
                    camZoomTarget = 40.0f;
                    // Refreshing the timestamp at the cap stops the zoom from decaying while the
                    // lemming stays high.
                    TimeAtLastCamZoomIncrease = Time.time;
                }

                // Smooth zoom increments: If the target zoom value is higher as the current value, smooth the zoom increment
                if (camZoomTarget > CamZoomFactor)
                {
                    // The zoom climbs at 50 units per second and never overshoots its target;
                    // decreases are handled only by the decay at the end.
                    CamZoomFactor += Time.deltaTime * 50.0f;
                    if (CamZoomFactor > camZoomTarget)
                    {
                        CamZoomFactor = camZoomTarget;
                    }
                    TimeAtLastCamZoomIncrease = Time.time;
                }

                // At full zoom of 40, z = -15.5 - 16 = -31.5.
                cameraLocationTarget.z = cameraDistanceAir - (CamZoomFactor * 0.4f);

                // YConstraint: Compute Y-constraint to always be able to see the landscape and swamp below
                float heightZlaneCenter = LevelController.TerrainQuery.GetHeight(RBody.position.x, zLaneCenter);
                float camLaneDiff = Mathf.Abs(cameraLocationTarget.z - zLaneCenter);
                float yMinToBeAbleToSeeZLaneCenter = heightZlaneCenter + (camLaneDiff * Mathf.Tan(Mathf.Deg2Rad * camera.fieldOfView * 0.5f));
                yMinToBeAbleToSeeZLaneCenter -= 3;

                // Smooth increasing y-constraint for camera
                if (CamYConstraintFactor < yMinToBeAbleToSeeZLaneCenter)
                {
                    float increment = Time.deltaTime * 1.0f;
                    if (increment > Mathf.Abs(CamYConstraintFactor - yMinToBeAbleToSeeZLaneCenter))
                    {
                        increment = Mathf.Abs(CamYConstraintFactor - yMinToBeAbleToSeeZLaneCenter);
                    }
                    CamYConstraintFactor += increment;
                }
                else
                {
                    CamYConstraintFactor = yMinToBeAbleToSeeZLaneCenter;
                }

                // Only a lower bound is applied; a target already above the floor is left as it
                // is.
                if (cameraLocationTarget.y < CamYConstraintFactor)
                {
                    cameraLocationTarget.y = CamYConstraintFactor;
                }
            }

            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraLocationTarget, lerpFactor);
        }
        else if ((state == LemmingBaseBehavior.State.LANDED) || (state == LemmingBaseBehavior.State.DEAD))
        {
            // Switched cam beeing more lazy "LandingRoll"
            cameraLocationTarget.x = RBody.position.x + 1.0f;
            // The landed follow sits 1 unit ahead and 1 above the body, and is limited to y
            // between -1 and 100.
            cameraLocationTarget.y = Mathf.Clamp(RBody.position.y + 1.0f, cameraLandingMinY, cameraLandingMaxY);
            cameraLocationTarget.z = cameraDistanceLandingRoll;
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraLocationTarget, Time.deltaTime * cameraLandingSmoothness);
        }

        // Eases rotation toward identity at t = 5 × deltaTime per frame while landed or dead.
        if ((state == LemmingBaseBehavior.State.DEAD) || (state == LemmingBaseBehavior.State.LANDED))
        {
            // Switch from "airplane pov" to "normal pov"
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, Quaternion.identity, Time.deltaTime * cameraLandingRollSmoothness);
        }

        // Zoom: Decrease zoom when it hasn't been increased within the last 0.5 seconds
        if (Time.time > TimeAtLastCamZoomIncrease + 0.5f)
        {
            CamZoomFactor -= Time.deltaTime * 15.0f;
            if (CamZoomFactor < 0.0f)
            {
                CamZoomFactor = 0.0f;
            }
        }
    }

    #endregion
}
