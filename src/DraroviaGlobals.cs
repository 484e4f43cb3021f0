/*
 * Holds shared build flags, the client version string, the download folder, debug switches, the
 * name length limit and platform values, which GameController reads when it trims names and builds
 * webservice requests.
 */
using UnityEngine;

public sealed class DraroviaGlobals
{
	public const bool release = true;

	public const bool useWebserviceDebugEndpoint = false;
	public const string debugEndpointDatabase = "_test";

    public static string ClientVersion
    {
        get
        {
            if (BuildInfo.Instance != null)
            {
                // Joins the bundle version and revision, so version 1.2 at revision 345 gives "1.2
                // r345"; "1.0.0" is returned when no BuildInfo instance exists.
                return BuildInfo.Instance.bundleVersion + " r" + BuildInfo.Instance.subversionRevision;
            }
            else
            {
                return "1.0.0";
            }
        }
    }

    public static string DownloadableFolderPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

	public static bool enableDebugControls = false;
	public static bool enableDebugOutput = false;
	public static string debugStartLevelName = string.Empty;

	public const int maxPlayerNameLength = 15;

	public static string defaultLocaLanguageId = "english";
	public static string GameLanguageLowerCase
	{
		get { return Loca.GameLanguage.ToLower(); }
	}
	
	/// <summary>
	/// Always yields "Ouya"; GameController sends it as the platform in game news requests.
	/// </summary>
	public static string PlatformId
	{
		get 
		{ 
			string OUYAStr = Application.platform.ToString();
			OUYAStr = "Ouya";
            return OUYAStr; 
		}
	}

    public static readonly Vector2 ouyaGameResolution = new Vector2(1280, 720);
    public static bool isOuyaPlatform = true;
}
