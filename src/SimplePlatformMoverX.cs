/*
 * Moves the object back and forth along x between its start position and that position plus
 * amplitudeX, easing with SmoothDamp after a start delay. Only x is changed, so y and z stay at
 * their start values. Start captures the start point. Restart moves the object back there and
 * restarts the delay.
 */
using UnityEngine;

public class SimplePlatformMoverX : MonoBehaviourCachedComponents
{
    public float smoothTime = 0.3f;
    public float amplitudeX = 0.2f;
    public float startDelay = 1.0f;

    
    private float xVelocity = 0.0f;
    private static float threshold = 0.1f;

    private float targetX;
    private float startX;
    bool moveRIGHT = true;

    Vector3 currentPosition;

    float currentDelay = 0;

    Vector3 startPosition;

	// Use this for initialization
	public void Start ()
    {
        //set up values to smoothdamp to;
        currentDelay = startDelay;
        targetX = transform.position.x + amplitudeX;

        startX = transform.position.x ;
        currentPosition = startPosition = transform.position ;
	}
	
	// Update is called once per frame
	public void Update ()
    {
        currentDelay -= Time.deltaTime;
        if(currentDelay > 0)
        {
            return;
        }

        //smooth until threshold
        float newX = Mathf.SmoothDamp(transform.position.x, targetX, ref xVelocity, smoothTime);

        currentPosition.x = newX;
        transform.position = currentPosition;

        // For example, with a start of 5 and an amplitude of 0.2, the target is 5.2. Once x passes
        // 5.1, the target flips back to 5.
        if(Mathf.Abs(targetX - currentPosition.x) < threshold)
        {
            if(moveRIGHT == true)
            {
                targetX = startX;
                moveRIGHT = false;
            }
            else
            {
                targetX = startX + amplitudeX;
                moveRIGHT = true;
            }
        }//... else smooth some more
	}

    public void Restart()
    {
        currentPosition = startPosition;
        transform.position = startPosition;
        currentDelay = startDelay;
    }
}
