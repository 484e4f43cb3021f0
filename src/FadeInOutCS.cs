/*
 * Draws a full-screen texture whose opacity fades in or out over two seconds of real time. All
 * fade state is static, so the static methods trigger fades and any instance renders them. Update
 * advances progress from realtimeSinceStartup, so fades run whatever the time scale.
 */
using UnityEngine;

public class FadeInOutCS : MonoBehaviour
{

    public Texture2D fadeOutTexture;

    public const float fadeDuration = 2;
    private const int drawDepth = -1000;

    private static readonly Logger log = new Logger(typeof(FadeInOutCS));

    private static float fadeProgress = 0.0f;
    private static float fadeDir = -1.0f;

    private static float RealTimeAtLastUpdate { get; set; }

    public void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - RealTimeAtLastUpdate;

        // Hack to prevent deltaTime from becomming negative for early calls to
        // Time.realtimeSinceStartup.
        if (deltaTime < 0f)
        {
            deltaTime = 0f;
        }

        // Progress keeps moving past 0 and 1; OnGUI clamps it when drawing.
        fadeProgress += (fadeDir * (deltaTime / fadeDuration));

        RealTimeAtLastUpdate = Time.realtimeSinceStartup;
    }

    public void OnGUI()
    {
        useGUILayout = false;
        float alpha = Mathf.Clamp01(fadeProgress);

        if (alpha > 0)
        {
            // Cubing gives a steep curve: at progress 0.5 the alpha is 0.125.
            float alphaPow3 = Mathf.Pow(alpha, 3);
            GUI.color = new Color(1, 1, 1, alphaPow3);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
        }
    }

    public static void FadeOut()
    {
        RealTimeAtLastUpdate = Time.realtimeSinceStartup;
        fadeProgress = 1.0f;
        fadeDir = -1;
    }

    public static void FadeOutDelayed()
    {
        RealTimeAtLastUpdate = Time.realtimeSinceStartup;
        // Starting at 1.1 holds full opacity for 0.2 s (0.1 × 2 s) before the fade becomes
        // visible.
        fadeProgress = 1.0f + 0.1f;
        fadeDir = -1;
    }

    public static void FadeToTexture()
    {
        RealTimeAtLastUpdate = Time.realtimeSinceStartup;
        fadeProgress = 0.0f;
        fadeDir = 1;
    }
}
