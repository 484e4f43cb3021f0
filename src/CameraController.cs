/*
 * Maps camera ids to Camera components found on named children; Initialize builds that map and
 * must run before any switch. Activate enables and tags MainCamera only the camera it is given,
 * disables the rest, and records it as CurrentCamera. A timed switch enables a separate helper
 * camera at the current pose, and Update moves it toward the target each frame until it arrives,
 * then makes the plain switch. Camera shakes and a horizontal field-of-view calculation sit
 * alongside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Switches between the child cameras by id; the current camera is the enabled one tagged
// MainCamera.
public class CameraController : MonoBehaviour
{
    private static readonly Logger log = new Logger(typeof(CameraController));

    private const string mainCameraTag = "MainCamera";
    private const string otherCameraTag = "Untagged";

    private Dictionary<string, Camera> cameras = new Dictionary<string, Camera>();
    private Camera transitionHelper;

    private string transitionTargetId;
    private Vector3 transitionStartPosition;
    private Quaternion transitionStartRotation;
    private float transitionDuration;
    private float transitionTime;

    public Camera CurrentCamera { get; private set; }

    public void Initialize(string defaultCameraId, Dictionary<string, string> cameraIdToChildName, string transitionHelperName)
    {
        // Clearing first means a second Initialize drops ids that the new mapping no longer lists.
        cameras.Clear();
        transitionTargetId = null;
        foreach (KeyValuePair<string, string> entry in cameraIdToChildName)
        {
            Camera cam = FindChildCamera(entry.Value);
            if (cam != null)
            {
                cameras[entry.Key] = cam;
            }
            else
            {
                // The id stays unknown, so GetCamera returns null for it and switches to it fail.
                log.Error(Logger.User.Welvetro, "No camera found for id '" + entry.Key + "' at child '" + entry.Value + "'");
            }
        }

        // The helper may be null; timed switches then fall back to an immediate switch.
        transitionHelper = FindChildCamera(transitionHelperName);

        // The default camera becomes current without OnCameraEnabled: the cameras may not have run
        // Start yet.
        Camera defaultCamera = GetCamera(defaultCameraId);
        // An unknown default id leaves CurrentCamera and every camera's state as they were.
        if (defaultCamera != null)
        {
            Activate(defaultCamera);
        }
    }

    public Camera GetCamera(string cameraId)
    {
        Camera cam;
        return cameras.TryGetValue(cameraId, out cam) ? cam : null;
    }

    public void SetCurrentCamera(string cameraId)
    {
        // Clearing the target first cancels any running transition, even when the id below is
        // unknown and the method returns early.
        transitionTargetId = null;

        Camera cam = GetCamera(cameraId);
        if (cam == null)
        {
            log.Error(Logger.User.Welvetro, "Cannot switch to unknown camera '" + cameraId + "'");
            return;
        }

        Activate(cam);

        AbstractGameCamera gameCamera = cam.GetComponent<AbstractGameCamera>();
        if (gameCamera != null)
        {
            gameCamera.OnCameraEnabled();
        }
    }

    // Moves the transition helper camera from the current pose to the target's pose in the given
    // time, then switches.
    public void SetCurrentCamera(string cameraId, bool useTransition, float transitionSeconds)
    {
        Camera target = GetCamera(cameraId);
        // Any of these cases falls back to the immediate switch, which also logs an unknown id.
        if (!useTransition || transitionSeconds <= 0f || target == null || transitionHelper == null || CurrentCamera == null)
        {
            SetCurrentCamera(cameraId);
            return;
        }

        // Mid-transition CurrentCamera is the helper itself, so a new transition starts from
        // wherever the helper has got to.
        transitionStartPosition = CurrentCamera.transform.position;
        transitionStartRotation = CurrentCamera.transform.rotation;
        transitionHelper.transform.position = transitionStartPosition;
        transitionHelper.transform.rotation = transitionStartRotation;
        Activate(transitionHelper);

        // Setting the target arms Update; transitionSeconds is above zero here, so the division
        // there is safe from zero.
        transitionTargetId = cameraId;
        transitionDuration = transitionSeconds;
        transitionTime = 0f;

        AbstractGameCamera gameCamera = target.GetComponent<AbstractGameCamera>();
        if (gameCamera != null)
        {
            // The target hears of the start now; OnCameraEnabled follows only when the switch
            // completes.
            gameCamera.OnCameraTransitionToStarted();
        }
    }

    public void Update()
    {
        if (transitionTargetId == null)
        {
            return;
        }

        // The target is looked up each frame, so a target that moves during the transition is
        // followed.
        Camera target = GetCamera(transitionTargetId);
        transitionTime += Time.deltaTime;
        // E.g. with a 0.5 s duration, after 0.25 s t is 0.5 and the helper is halfway; Clamp01
        // stops overshoot on a long frame.
        float t = Mathf.Clamp01(transitionTime / transitionDuration);
        transitionHelper.transform.position = Vector3.Lerp(transitionStartPosition, target.transform.position, t);
        transitionHelper.transform.rotation = Quaternion.Lerp(transitionStartRotation, target.transform.rotation, t);

        if (t >= 1f)
        {
            // The plain switch clears the target, which stops further updates, and calls
            // OnCameraEnabled.
            SetCurrentCamera(transitionTargetId);
        }
    }

    // Plays a shake clip on this object's animation (the cameras' parent), else on the current
    // camera's.
    public void StartCameraShake(string animationName)
    {
        Animation anim = GetComponent<Animation>();
        if (anim == null && CurrentCamera != null)
        {
            anim = CurrentCamera.GetComponent<Animation>();
        }

        if (anim == null)
        {
            log.Debug(Logger.User.Welvetro, "No animation for camera shake '" + animationName + "'");
            return;
        }

        // Stopping first restarts a shake that is still playing from its start.
        anim.Stop();
        anim.Play(animationName);
    }

    public static float GetHorizontalFovRadFromCamera(Camera cam)
    {
        // Worked out: fov 60 and aspect 16:9 give tan 30° about 0.577, times 1.778 is 1.026, atan
        // about 0.798, so about 1.597 rad (about 91.5°).
        double halfVertical = cam.fieldOfView * Math.PI / 360.0;
        return (float)(2.0 * Math.Atan(Math.Tan(halfVertical) * cam.aspect));
    }

    private void Activate(Camera current)
    {
        foreach (Camera cam in cameras.Values)
        {
            SetCameraActive(cam, cam == current);
        }
        if (transitionHelper != null)
        {
            // The helper is not in the dictionary, so it is switched on or off separately.
            SetCameraActive(transitionHelper, transitionHelper == current);
        }
        CurrentCamera = current;
    }

    private static void SetCameraActive(Camera cam, bool active)
    {
        cam.enabled = active;
        // Camera.main finds the enabled camera tagged MainCamera, so the retagging keeps it
        // pointing at the current one.
        cam.tag = active ? mainCameraTag : otherCameraTag;
    }

    private Camera FindChildCamera(string childName)
    {
        GameObject child = SceneHierarchyTools.FindChild(gameObject, childName);
        // A missing child, or one without a Camera, gives null.
        return child != null ? child.GetComponent<Camera>() : null;
    }
}
