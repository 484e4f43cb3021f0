/*
 * Slowly swings the main-menu camera back and forth around the vertical axis through
 * rotationCenterPos. Each LateUpdate resets the stored start pose and applies an angle computed
 * from time since enabling, so no rotation builds up. The swing reaches ±25°, repeats about every
 * 50 s (2π / 0.125), and fades in over the first 4 s.
 */
using UnityEngine;

public sealed class CameraMenuMain : AbstractGameCamera
{
    public Transform rotationCenterPos;

    private Vector3 StartPosition { get; set; }
    private Quaternion StartRotation { get; set; }
    private float TimeSinceEnabled { get; set; }

    #region cycle

    protected override void OnAwake()
    {
        StartPosition = transform.position;
        StartRotation = transform.rotation;
        TimeSinceEnabled = 0f;
    }

    protected override void OnStart()
    {
    }

    public override void OnCameraEnabled()
    {
        transform.position = StartPosition;
        transform.rotation = StartRotation;
        TimeSinceEnabled = 0f;
    }

    public override void OnCameraTransitionToStarted()
    {
    }

    protected override void OnUpdate()
    {
        if (!Camera.enabled)
        {
            return;
        }

        if (GameController.Instance == null)
        {
            return;
        }

        // Time only advances while the camera is enabled and a game controller exists, so the
        // swing pauses in sync with those checks.
        TimeSinceEnabled += Time.deltaTime;
    }

    protected override void OnLateUpdate()
    {
        if (!Camera.enabled)
        {
            return;
        }

        if (GameController.Instance == null)
        {
            return;
        }

        // Rotate / pan camera
        transform.position = StartPosition;
        transform.rotation = StartRotation;
        float rotationAmount = 25.0f * Mathf.Sin(TimeSinceEnabled * 0.125f) * Mathf.Clamp01(TimeSinceEnabled * 0.25f);

        transform.RotateAround(rotationCenterPos.position, Vector3.up, rotationAmount);
    }
    #endregion
}
