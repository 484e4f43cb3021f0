/*
 * Sets UIRoot's manual height between 640 and 768 from the screen's height in inches, and
 * publishes it to GameController.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRootAutoManualHeight : MonoBehaviour
{
    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        float screenSizeInInch = (float) Screen.height / Screen.dpi;
        // Example: 1080 px at 320 dpi is 3.375 in, and (3.375 − 2) / 3.86 ≈ 0.356, which gives 640
        // + 128 × 0.356 ≈ 686. Heights of 2 in or less give 640, and 5.86 in or more give 768.
        float interpolationValue = Mathf.Clamp01((screenSizeInInch - 2) / (7.86f - 4.0f));
        int manualHeightAccordingToDPI = Mathf.RoundToInt(Mathf.Lerp(640, 768, interpolationValue));

        if (uiRoot != null)
        {
            uiRoot.manualHeight = manualHeightAccordingToDPI;
        }
        else
        {
            log.Error(Logger.User.Juergen, "Couldn't find UIRoot component. Make sure that this script is only added to objects with the UIRoot script attached.");
        }

        if (uiRoot != null)
        {
            GameController.NGUICurrentManualHeight = uiRoot.manualHeight;
        }
    }

    protected static readonly Logger log = new Logger(typeof(UIRootAutoManualHeight));
}
