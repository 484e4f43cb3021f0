using UnityEngine;

// Component on the cached texture loader object GameController looks up; nothing uses it yet.
public class WWWCachedTextureLoader : MonoBehaviour
{
}
