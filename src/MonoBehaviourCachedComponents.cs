/*
 * Each property hides the inherited member of the same name and fills its field on first read.
 * Because the check is against null, an empty result is looked up again on every later read.
 */
using UnityEngine;

// MonoBehaviour that looks up its often used components once and keeps them.
public class MonoBehaviourCachedComponents : MonoBehaviour
{
    private Transform cachedTransform;
    private Renderer cachedRenderer;
    private Rigidbody cachedRigidbody;
    private AudioSource cachedAudio;

    /// <summary>
    /// These are hidden with new, not overridden: code that reaches this object through a
    /// MonoBehaviour or Component reference still calls the uncached base property.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = base.transform;
            }
            return cachedTransform;
        }
    }

    public new Renderer renderer
    {
        get
        {
            if (cachedRenderer == null)
            {
                cachedRenderer = base.renderer;
            }
            return cachedRenderer;
        }
    }

    public new Rigidbody rigidbody
    {
        get
        {
            if (cachedRigidbody == null)
            {
                cachedRigidbody = base.rigidbody;
            }
            return cachedRigidbody;
        }
    }

    public new AudioSource audio
    {
        get
        {
            if (cachedAudio == null)
            {
                cachedAudio = base.audio;
            }
            return cachedAudio;
        }
    }
}
