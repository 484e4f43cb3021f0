/*
 * Rotates its object about world Y at 100 degrees per second once startDelay seconds have passed.
 * Restart puts back the rotation captured in Start and starts the delay again.
 */
using UnityEngine;

public class SimplePlatformRotater : MonoBehaviourCachedComponents {

    private float targetY;
    private float startY;
    private float currentDelay;
    private Quaternion startRotation;
    private Quaternion rotationStep;

    public float smoothTime = 0.3f;
    public float startDelay = 1f;
    public Vector3 eulerAngleVelocity = new Vector3(0, 10f, 0);

    public Vector3 currentRotation;

    public void Start () {
        currentDelay = startDelay;

        startRotation = transform.rotation;
        currentRotation = startRotation.eulerAngles;

        if (rigidbody != null) {
            // Freezing the rigidbody's rotation means only this script turns the object.
            rigidbody.freezeRotation = true;
        }
    }

    public void Update () {
        currentDelay -= Time.deltaTime;
        if (currentDelay > 0) {
            return;
        }

        // The rate is fixed at 100 degrees per second; eulerAngleVelocity and smoothTime are not
        // read here.
        transform.Rotate(Vector3.up * Time.deltaTime * 100, Space.World); 

    }

    public void Restart() {

        currentRotation = startRotation.eulerAngles;
        transform.rotation = startRotation;
        currentDelay = startDelay;

    }

}
