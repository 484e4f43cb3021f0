/*
 * Moves its object along a sine wave: y swings by maxUpAndDown around offset at 150 degrees per
 * second, while x increases by forwardSpeed every frame from the position captured in Start.
 */
using UnityEngine;

public class SimplePlatformSinus : MonoBehaviourCachedComponents {
    
    private Vector3 currentPosition;

    public float maxUpAndDown = 1f;
    public float offset = 5f;
    private float speed = 150f;

    protected float angle;
    /// <summary>
    /// Converts degrees to radians for Mathf.Sin.
    /// </summary>
    protected float degreesToRadians = Mathf.PI/180.0f;

    public float forwardSpeed = 0.1f;


    public void Start () {
        currentPosition = transform.position;
    }

    public void Update () {

        angle += speed * Time.deltaTime;
        // Wrapping keeps the angle between 0 and 360. Example: at 60 fps it grows by 2.5 degrees a
        // frame.
        if (angle > 360) {
            angle -= 360;
        }
        currentPosition.y = maxUpAndDown * Mathf.Sin(angle * degreesToRadians) + offset;
        currentPosition.x += forwardSpeed;
        transform.position = currentPosition;
    }

}
