/*
 * Keeps the level camera at a fixed height and distance and tracks only the lemming's x position.
 * OnStart turns on joint mode: the camera gets its own rigidbody, frozen in y, z and rotation, and
 * a FixedJoint. On the first OnUpdate after the lemming body is found, the camera snaps its x to
 * the body and attaches the joint. From then on physics carries the camera. Without joint mode,
 * the callback chosen by UpdateMethod moves the camera toward the target with SmoothDamp or Lerp,
 * never left of x = 6.
 */
using System.Linq;
using UnityEngine;

public class CameraLevelFixedHeight : AbstractGameCamera
{
    public static float cameraAirPosY = 7.0f;
    public static float cameraAirDistance = -25.0f;
    private const float cameraLandingMaxY = 100f;
    private const float cameraLandingMinY = -1f;
    private const float cameraAirSmoothness = 40f;
    private const float cameraLandingRollDistance = -10f;
    private const float cameraLandingSmoothness = 2f;
    private const float cameraLandingRollSmoothness = 5f;
    private const float cameraLookAheadX = 0f;
    private const float smoothTime = 0.15f;
    /// <summary>
    /// SmoothDamp's running velocity, carried between frames so the damping stays continuous.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    private enum CameraUpdateMethod
    {
        OnUpdate,
        OnLateUpdate,
        OnFixedUpdate
    }

    private LevelController levelController;
    private LemmingBaseBehavior gameCharacter;
    private Rigidbody lemmingRBody;

    #region Accessors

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

    private Rigidbody LemmingRBody
    {
        get
        {
            if ((lemmingRBody == null) && (GameCharacter != null))
            {
                lemmingRBody = GameCharacter.RBody;
            }
            return lemmingRBody;
        }
    }

    /// <summary>
    /// Chooses which of the three update callbacks calls UpdateCameraMovement; OnStart picks
    /// LateUpdate.
    /// </summary>
    private CameraUpdateMethod UpdateMethod { get; set; }

    private Vector3 CameraLocalPositionOnStart { get; set; }

    private bool UseSmoothDamp { get; set; }

    private bool UseJoint { get; set; }

    private FixedJoint FixedJoint { get; set; }

    #endregion

    #region Lifecycle

    protected override void OnStart()
    {
        UseJoint = false;
        FixedJoint = null;
        UpdateMethod = CameraUpdateMethod.OnLateUpdate;
        UseSmoothDamp = true;

        // Initialize camera position
        transform.position = transform.position.NewSetZ(cameraAirDistance);

        // Recorded after the z reset and restored each time the camera is enabled.
        CameraLocalPositionOnStart = transform.localPosition;

        SwitchCamMode(true);
    }

    public override void OnCameraEnabled()
    {
        transform.localPosition = CameraLocalPositionOnStart;
    }

    public override void OnCameraTransitionToStarted()
    {
    }

    /// <summary>
    /// Does nothing when the requested mode is already active. Turning joint mode on only adds
    /// components if no Rigidbody is present; either way the flag is set.
    /// </summary>
    private void SwitchCamMode(bool switchToUseJoint)
    {
        if (!switchToUseJoint && UseJoint)
        {
            UseJoint = false;
            if (GetComponent<Rigidbody>() != null)
            {
                Destroy(GetComponent<FixedJoint>());
                Destroy(GetComponent<Rigidbody>());
            }
        }

        if (switchToUseJoint && !UseJoint)
        {
            UseJoint = true;
            if (GetComponent<Rigidbody>() == null)
            {
                Rigidbody rbody = gameObject.AddComponent<Rigidbody>();
                FixedJoint = gameObject.AddComponent<FixedJoint>();

                // Gravity is off and y, z and rotation are frozen, so the joint can only drag the
                // camera along x. Interpolation smooths its rendered motion between physics steps.
                rbody.useGravity = false;
                rbody.mass = 0.001f;
                rbody.drag = 0.0f;
                rbody.angularDrag = 0.0f;
                rbody.interpolation = RigidbodyInterpolation.Interpolate;
                rbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            }
        }
    }

    protected override void OnUpdate()
    {
        if (UpdateMethod == CameraUpdateMethod.OnUpdate)
        {
            UpdateCameraMovement();
        }

        if ((GameController.Instance == null) || (LemmingRBody == null))
        {
            return;
        }

        // The joint is connected only once. Snapping x first makes the locked offset zero in x, so
        // the camera stays centred on the lemming.
        if ((LemmingRBody != null) && UseJoint && (FixedJoint != null) && (FixedJoint.connectedBody == null))
        {
            transform.position = transform.position.NewSetX(LemmingRBody.position.x);
            FixedJoint.connectedBody = LemmingRBody;
        }
    }

    protected override void OnLateUpdate()
    {
        if (UpdateMethod == CameraUpdateMethod.OnLateUpdate)
        {
            UpdateCameraMovement();
        }
    }
    protected override void OnFixedUpdate()
    {
        if (UpdateMethod == CameraUpdateMethod.OnFixedUpdate)
        {
            UpdateCameraMovement();
        }
    }

    private void UpdateCameraMovement()
    {
        if ((GameController.Instance == null) || (LemmingRBody == null))
        {
            return;
        }

        // In joint mode, physics moves the camera, so manual interpolation would fight the joint.
        if (UseJoint)
        {
            return;
        }

        // Get the target camera position
        Vector3 cameraLocationTarget = GetCamTargetPos(lemmingRBody.position);

        // Prevent us from seeing unavailable content on the very left side
        // of the level (aka content before textbook stages).
        if (cameraLocationTarget.x < 6f)
        {
            cameraLocationTarget = cameraLocationTarget.NewSetX(6f);
        }

        // Interpolate the camera position
        if (!UseSmoothDamp)
        {
            // At 60 fps the lerp t is about 0.67 per frame.
            float lerpFactor = Time.deltaTime * cameraAirSmoothness;
            transform.position = Vector3.Lerp(Camera.main.transform.position, cameraLocationTarget, lerpFactor);
        }
        else
        {
            // With smoothTime 0.15, the camera closes most of the gap in roughly that time.
            transform.position = Vector3.SmoothDamp(transform.position, cameraLocationTarget, ref velocity, smoothTime);
        }
    }

    /// <summary>
    /// Places the camera straight on target with no smoothing; the SmoothDamp velocity is left
    /// unchanged.
    /// </summary>
    public void SetToStartPos(Vector3 lemmingStartPos)
    {
        transform.position = GetCamTargetPos(lemmingStartPos);
    }

    /// <summary>
    /// Only x comes from the lemming; y and z are the static values, 7 and -25 unless changed
    /// elsewhere.
    /// </summary>
    private Vector3 GetCamTargetPos(Vector3 lemmingPos)
    {
        Vector3 targetPos = Vector3.zero;

        targetPos.x = lemmingPos.x;
        targetPos.y = cameraAirPosY;
        targetPos.z = cameraAirDistance;

        return targetPos;
    }

    protected override void OnGUICustom()
    {
        // Camera info
        GUILayout.Space(10);
        GUILayout.Label("CamLevel: UseJoint = " + UseJoint.ToString());
    }

    #endregion
}
