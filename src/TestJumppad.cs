/*
 * Trigger that launches colliders tagged as the lemming by setting their rigidbody velocity to
 * (18, 18, 0), with a one-second cooldown: after it fires at 3.0 s, entries before 4.0 s do
 * nothing.
 */
using UnityEngine;

public class TestJumppad : MonoBehaviour
{
    public UnityEngine.GameObject sphere;

    public void Awake()
    {
        this.TimeAtLastActivation = 0;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == ElementConstants.LEMMING && Time.time > this.TimeAtLastActivation + 1.0f)
        {
            other.rigidbody.velocity = new Vector3(18, 18, 0);
            this.TimeAtLastActivation = Time.time;
        }
    }

    private float TimeAtLastActivation
    {
        get;
        set;
    }
	
    protected readonly Logger log = new Logger(typeof(TestJumppad));
}
