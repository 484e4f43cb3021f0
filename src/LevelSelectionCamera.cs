/*
 * Pans the level-select camera by dragging and keeps it inside a rectangle set by three helper
 * scene objects. On press it records the pointer and camera positions. While held, the camera sits
 * at the pressed position shifted by the scaled pointer offset along its right and up axes. On
 * release, the last per-frame drag sample, if under 0.05 s old, gives a fling velocity that decays
 * over time. A visible popup freezes the camera and cancels any fling.
 */
using UnityEngine;

public sealed class LevelSelectionCamera : AbstractGameCamera
{
    private static readonly bool enableAutoScrolling = true;

    /// <summary>
    /// World units per screen pixel: a 400 px drag moves the camera 0.5 units.
    /// </summary>
    private static float mouseFactorX = 1.00f * 0.00125f;
    private static float mouseFactorY = 1.00f * 0.00125f;

    private bool MouseMovedSinceMouseDown { get; set; }

    private float timeAbsAtLastMouseMove;
    private MouseMoveEvent currentMouseMoveEvent;
    public Vector3 CameraDirUp { get; set; }
    public Vector3 CameraDirRight { get; set; }
    public Vector3 CameraPosition { get; set; }
    private Vector3 MouseDownCameraPosition { get; set; }
    private Vector2 MouseDownMousePosition { get; set; }
    /// <summary>
    /// Fling velocity in screen pixels per second, set on release and decayed each frame while not
    /// held.
    /// </summary>
    private Vector2 autoMoveVelocity = Vector2.zero;
    public Vector2 CamPosBoundaryMin { get; set; }
    public Vector2 CamPosBoundaryMax { get; set; }
    /// <summary>
    /// Pointer position in the previous held frame, used to get per-frame drag deltas for the
    /// fling.
    /// </summary>
    private Vector3 mousePosLastFrame { get; set; }

    protected override void OnStart()
    {
        CameraPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        CameraDirUp = transform.up.normalized;
        CameraDirRight = transform.right.normalized;
        MouseDownCameraPosition = Vector3.zero;
        MouseDownMousePosition = Vector2.zero;
    }

    public override void OnCameraEnabled()
    {
        CameraPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    public override void OnCameraTransitionToStarted()
    {
    }

    protected override void OnUpdate()
    {
        if ((camera != null) && !camera.enabled)
        {
            // Do nothing if camera is disabled
            return;
        }


        // Two or more touches skip the whole frame, fling included.
        if (Input.touchCount >= 2)
        {
            // Ignore multi-touch
            return;
        }

        // While a popup is shown, drag tracking is skipped, and so is the drag below, so the
        // camera stays where it is when the popup closes.
        if (!AbstractPopup.PopupVisible)
        {
            // Emulate MouseUp / MouseDown

            if (Input.GetMouseButtonUp(0))
            {
                // Release is handled first, so the fling uses samples from earlier frames.
                OnMouseUpEmulated();
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Resetting on press makes the first held frame's delta zero.
                mousePosLastFrame = Input.mousePosition;
            }

            if (Input.GetMouseButton(0))
            {
                Vector3 delta = Input.mousePosition - mousePosLastFrame;
                OnMouseDownAndDragged(new Vector2(delta.x, delta.y));
                mousePosLastFrame = Input.mousePosition;
            }
            // end of Emulate MouseUp / MouseDown
        }

        // Mouse button pressed for the first time?
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownMousePosition = Input.mousePosition;
            MouseDownCameraPosition = CameraPosition;

            // This is used velocity calculation for the auto scroll of the camera
            timeAbsAtLastMouseMove = Time.time;
        }

        // Mouse button pressed
        if (Input.GetMouseButton(0) && !AbstractPopup.PopupVisible)
        {
            // Pressed minus current inverts the drag: moving 200 px right gives -0.25, so the
            // camera moves left and the scene follows the pointer.
            Vector2 mouseDiff = MouseDownMousePosition - new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            mouseDiff = new Vector2(mouseDiff.x * mouseFactorX, mouseDiff.y * mouseFactorY);

            Vector3 unclampedCameraPosition = MouseDownCameraPosition + (CameraDirRight * mouseDiff.x) + (CameraDirUp * mouseDiff.y);
            CameraPosition = ClampedCameraPosition(unclampedCameraPosition);
            // Holding the pointer cancels any running fling.
            autoMoveVelocity = Vector2.zero;
        }

        else
        {
            MouseMovedSinceMouseDown = false;

            // AutoMoveFix
            if (autoMoveVelocity.magnitude > 30.0f)
            {
                Vector2 autoMoveStep = autoMoveVelocity * Time.deltaTime;
                autoMoveStep = new Vector2(autoMoveStep.x * mouseFactorX, autoMoveStep.y * mouseFactorY);
                // Subtracted for the same inversion as the drag, because the velocity points the
                // way the pointer moved.
                Vector3 unclampedCameraPosition = CameraPosition - (CameraDirRight * autoMoveStep.x) - (CameraDirUp * autoMoveStep.y);
                CameraPosition = ClampedCameraPosition(unclampedCameraPosition);

                // The speed loss per second works out to 2.5 × (1 + speed), close to exponential
                // decay. At 1000 px/s, one 60 fps frame removes about 41.7 px/s.
                Vector2 autoMoveDeceleration = 2.5f / 1000.0f * autoMoveVelocity.normalized;
                autoMoveDeceleration += autoMoveVelocity.magnitude * autoMoveDeceleration;
                autoMoveVelocity -= autoMoveDeceleration * Time.deltaTime * 1000.00f;
            }
            // end of AutoMoveFix
        }

        ComputeCameraPosition();
    }

    /// <summary>
    /// Looks the helper objects up by path on every call. It projects the position onto the plane
    /// axes from p0 to px and from p0 to py, clamps each projection to 0 through the axis length,
    /// and rebuilds the position. The rebuild relies on CameraDirRight and CameraDirUp pointing
    /// along those axes. Example: with an x axis 10 long, a projection of -2 becomes 0.
    /// </summary>
    private Vector3 ClampedCameraPosition(Vector3 unclampedCameraPosition)
    {
        Vector3 cameraPosition = unclampedCameraPosition;

        // Get helper GameObjects. Those that carry a location in world coordinates that might get fluctuated.
        GameObject p0 = GameObject.Find("/levelselect/plane_math_helper_objects/p0");
        GameObject px = GameObject.Find("/levelselect/plane_math_helper_objects/px");
        GameObject py = GameObject.Find("/levelselect/plane_math_helper_objects/py");

        if ((p0 != null) && (px != null) && (py != null))
        {
            Vector3 pos0 = p0.transform.position;
            Vector3 posX = px.transform.position;
            Vector3 posY = py.transform.position;

            Vector3 planeX = posX - pos0;
            Vector3 planeY = posY - pos0;

            // project the camera position onto the plane in 3D
            float projectionX = Vector3.Dot(planeX.normalized, unclampedCameraPosition - pos0);
            float projectionY = Vector3.Dot(planeY.normalized, unclampedCameraPosition - pos0);

            // What remains after removing the in-plane parts, so depth off the plane is kept.
            Vector3 restingVector = unclampedCameraPosition - (CameraDirRight * projectionX) - (CameraDirUp * projectionY);

            // clamp the camera position onto the plane
            projectionX = Mathf.Clamp(projectionX, 0, planeX.magnitude);
            projectionY = Mathf.Clamp(projectionY, 0, planeY.magnitude);

            cameraPosition = restingVector + (CameraDirRight * projectionX) + (CameraDirUp * projectionY);
        }
        else
        {
            // Without the helpers, the position is returned unclamped.
            log.Warn(Logger.User.Fendario, "Couldn't clamp camera to boundary because the helper gameobjects haven't been found.");
        }

        return cameraPosition;
    }

    private void ComputeCameraPosition()
    {
        // While a popup is shown, the transform is left alone and the fling is dropped.
        if (!AbstractPopup.PopupVisible)
        {
            transform.position = CameraPosition;
        }
        else
        {
            autoMoveVelocity = Vector2.zero;
        }
    }

    private void OnMouseDownAndDragged(Vector2 dragDelta)
    {
        // Frames with no motion leave the timestamp unchanged, so timeDiff spans back to the last
        // frame that moved.
        if (dragDelta.magnitude > float.Epsilon)
        {
            MouseMovedSinceMouseDown = true;
            float timeDiff = Time.time - timeAbsAtLastMouseMove;

            if (timeDiff > float.Epsilon)
            {
                // Store position diff for auto move
                currentMouseMoveEvent = new MouseMoveEvent(dragDelta, timeDiff, Time.time);
                currentMouseMoveEvent.PositionDiff = new Vector2(currentMouseMoveEvent.PositionDiff.x, currentMouseMoveEvent.PositionDiff.y);
            }

            timeAbsAtLastMouseMove = Time.time;
            // end of Store position diff for auto move
        }
    }

    private void OnMouseUpEmulated()
    {
        if (!enableAutoScrolling)
        {
            return;
        }

        // Auto move
        if ((currentMouseMoveEvent != null) && (currentMouseMoveEvent.TimeAbsAtEvent > (Time.time - 0.05f)))
        {
            // Auto move
            if (Mathf.Abs(currentMouseMoveEvent.TimeDiff) > float.Epsilon)
            {
                // Example: 20 px over 0.016 s gives 1250 px/s; speeds are capped at 6000.
                autoMoveVelocity = (1.0f / currentMouseMoveEvent.TimeDiff) * currentMouseMoveEvent.PositionDiff;

                if (autoMoveVelocity.magnitude > 6000.0f)
                {
                    autoMoveVelocity = autoMoveVelocity.normalized * 6000.0f;
                }
            }
            else
            {
                log.Warn(Logger.User.Fendario, "Preventing division by zero. Not updating autoMoveVelocity.");
            }
        }
    }

    /// <summary>
    /// Builds per-stage preference keys; stage 3 gives "LevelSelect.s3.Cam.x".
    /// </summary>
    public static string GetPrefsKeyX(int stage)
    {
        return "LevelSelect.s" + stage + ".Cam.x";
    }

    public static string GetPrefsKeyY(int stage)
    {
        return "LevelSelect.s" + stage + ".Cam.y";
    }

    public static string GetPrefsKeyZ(int stage)
    {
        return "LevelSelect.s" + stage + ".Cam.z";
    }
}
