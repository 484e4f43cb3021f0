using UnityEngine;

// Version of this build; present only when its prefab is in the scene.
public class BuildInfo : MonoBehaviour
{
    public static BuildInfo Instance { get; private set; }

    public string bundleVersion = "1.0.0";
    public string subversionRevision = "0";

    public void Awake()
    {
        Instance = this;
    }
}
