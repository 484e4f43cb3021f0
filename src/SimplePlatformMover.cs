/*
 * Moves the object up and down between its start height and that height plus amplitudeY, easing
 * with SmoothDamp after a start delay. Only y is changed, so x and z stay at their start values.
 * Reset captures the current transform as the start point. Restart moves the object back to that
 * point and restarts the delay.
 */
using UnityEngine;

public class SimplePlatformMover : MonoBehaviourCachedComponents
{
	// Use this for initialization
	public void Start ()
    {
		Reset();
	}

    private float yVelocity = 0.0f;

   	// Update is called once per frame
	public void Update ()
    {
        //delay if needs be
        currentDelay -= Time.deltaTime;
        if(currentDelay > 0)
        {
            return;
        }

        // Eases from the current height toward the target; yVelocity carries the damping state
        // between frames.
        float newY = Mathf.SmoothDamp(transform.position.y, targetY, ref yVelocity, smoothTime);

        currentPosition.y = newY;
        transform.position = currentPosition;

        // For example, with a start height of 2 and an amplitude of 0.2, the target is 2.2. Once y
        // passes 2.1, the target flips back to 2, and so on.
        if(Mathf.Abs(targetY - currentPosition.y) < threshold)
        {
            if(moveUp == true)
            {
                targetY = startY;
                moveUp = false;
            }
            else
            {
                targetY = startY + amplitudeY;
                moveUp = true;
            }
        }
	}

    private static float threshold = 0.1f;

    public float smoothTime = 0.3f;
    public float amplitudeY = 0.2f;
    public float startDelay = 1.0f;

    private float targetY;
    private float startY;
    bool moveUp = true;

    Vector3 currentPosition;

    public void Restart()
    {
        currentPosition = startPosition;
        transform.position = startPosition;
        currentDelay = startDelay;
    }

    float currentDelay = 0;

    Vector3 startPosition;
    /// <summary>
    /// Must run before Update, since Start calls it; calling it later re-bases the motion on
    /// wherever the object is at that moment.
    /// </summary>
    public void Reset()
    {
        //reset
        startPosition = transform.position;
        currentDelay = startDelay;

        targetY = transform.position.y + amplitudeY;
        startY = transform.position.y;
        currentPosition = transform.position;
    }
}
