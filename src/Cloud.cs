/*
 * Moves the object along its local x axis at a speed fixed in Start, and puts it back at
 * marginXRight once its world x drops below marginXLeft.
 */
using UnityEngine;

public class Cloud : MonoBehaviourCachedComponents
{
	public float approximateCloudSpeed;
	public float randomCloudSpeedRange;
	public float marginXLeft;
	public float marginXRight;
	private Vector3 cloudSpeed;

	public void Start(){
		// The random extra speed is cast to int, so it is truncated to a whole number before it is
		// added.
		cloudSpeed = new Vector3(approximateCloudSpeed +((int)Random.Range(0f, randomCloudSpeedRange)),0,0);
	}

	public void Update(){
		transform.Translate (cloudSpeed * Time.deltaTime);
		if (transform.position.x < marginXLeft)
			transform.position = new Vector3(marginXRight,transform.position.y,transform.position.z);
	}
}
