/*
 * Each physics step, pushes its rigidbody along world x using player one's left-stick horizontal
 * axis from OuyaInputTools.
 */
using UnityEngine;

public class SimpleTestCamTarget : MonoBehaviour
{
    private Rigidbody cachedRigidbody; 
    /// <summary>
    /// Looks up the base rigidbody once and caches it.
    /// </summary>
    public new Rigidbody rigidbody {
        get { 
            if (cachedRigidbody == null) {
                cachedRigidbody = base.rigidbody;
            }
            return cachedRigidbody; 
        }
    }

    public void FixedUpdate()
    {
        float leftStickX = OuyaInputTools.GetAxis("LX", OuyaSDK.OuyaPlayer.player1);

        rigidbody.AddForce(new Vector3(
             750f * Time.deltaTime * leftStickX,
            0,
            0));
    }
}
