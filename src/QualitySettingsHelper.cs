using UnityEngine;

public class QualitySettingsHelper : MonoBehaviour
{
	public static bool IsSlowDevice
	{
		get
		{
            // Always reports false, whatever the device.
            return false;
		}
	}
	
	public static bool IsCutoutShaderSupported
	{
		get 
		{
			// Only this exact device name on Android returns false; every other device and
			// platform returns true.
			if (Application.platform == RuntimePlatform.Android)
			{
				if (SystemInfo.graphicsDeviceName == "Adreno 205")
				{
					// This device doesn't have a hardware stencil buffer and the software version is unusable:
					// There are white borders around objects rendered to the stencil and changing the alphatest value does not change anything.
					// It seems that objects with small discontinous borders take the alphaless quad as their mask which results in white rectangles.
					return false;
				}
			}
			
			return true;
		}
	}
	
    public void Awake()
    {
        ApplyQualitySettings();
    }
	
	public static void ApplyQualitySettings()
	{
		// The same level is requested on every platform.
		ApplySetting("Android_High");
	}

    public static void ApplySetting(string levelName)
    {
        log.Info(Logger.User.Rainer, "Setting quality level: " + levelName);

        // The name match is exact and case-sensitive. The first matching index wins, and passing
        // true also applies the expensive settings.
        for (int index = 0; index < QualitySettings.names.Length; ++index)
        {
            if (QualitySettings.names[index] == levelName)
            {
                QualitySettings.SetQualityLevel(index, true);
                return;
            }
        }

        // When no level matches, the current quality level stays as it is.
        log.Error(Logger.User.Rainer, "Quality level not found: " + levelName);
    }

    private static readonly Logger log = new Logger(typeof(QualitySettingsHelper));
}
