using System.Collections;
using UnityEngine;

/// <summary>
/// Script that disables the actual activation of an rigidbody (gravity) and instead enables it after several seconds.
/// It is necessary for the coin magnet script of the attached coins to the biscuits.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class EnableRigidbodyDelayed : MonoBehaviour
{
    private bool coroutineStarted = false;
    public float awakeDelay = 1;

    public bool CoroutineStarted
    {
        get
        {
            return coroutineStarted;
        }

        set
        {
            coroutineStarted = value;
        }
    }

    /// <summary>
    /// Public and guarded so pooled coins can call it again; the flag stops a second delay
    /// coroutine while one is already pending.
    /// </summary>
    public void Awake()
    {
        if (!CoroutineStarted)
        {
            rigidbody.isKinematic = true;

            StartCoroutine(EnableDelayed(awakeDelay));
            CoroutineStarted = true;
        }
    }

    private IEnumerator EnableDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Disabling the script does not stop the coroutine, because it finishes in this same step;
        // the flag is cleared so the next Awake can run again.
        rigidbody.isKinematic = false;
        rigidbody.AddForce(Vector3.zero);
        this.enabled = false;
        CoroutineStarted = false;
    }
}
