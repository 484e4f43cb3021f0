/*
 * Keeps the game's translations in line with a server. On construction it applies a translation
 * file saved by an earlier update. At Start, and then every 600 seconds, it asks a web service for
 * the current version. If the reply shows a newer version, or a different language with any
 * version above zero, it downloads the file through DownloadManager. The file is written to the
 * downloadable folder, and the version and language are saved in PlayerPrefs before the file is
 * applied again. Start and Update are plain methods that the owner must call, since the class is
 * not a MonoBehaviour.
 */
using UnityEngine;
using System.IO;

public sealed class LocaUpdateManager : IWebserviceResponseHandler<WSResponseLocaUpdate>
{
    private static readonly Logger log = new Logger(typeof(LocaUpdateManager));

    private const string locaVersionPrefsKey = "loca_version";
    private const string locaLanguageIdPrefsKey = "loca_language_id";

    /// <summary>
    /// Measured in game time, and Time.time does not advance while timeScale is 0.
    /// </summary>
    private static readonly float locaRequestInterval = 600.0f;

    private float TimeAtLastLocaRequest { get; set; }

    private string LocaUpdateFilePath
    {
        get
        {
            return DraroviaGlobals.DownloadableFolderPath + "loca_update.dat";
        }
    }

    private int LocalLocaVersion
    {
        get
        {
            // Version 0 means no update has been saved, so LoadLocaUpdateFromDisk does nothing.
            return PlayerPrefs.GetInt(locaVersionPrefsKey, 0);
        }
    }

    private string LocalLocaLanguage
    {
        get
        {
            return PlayerPrefs.GetString(locaLanguageIdPrefsKey, DraroviaGlobals.defaultLocaLanguageId);
        }
    }

    public LocaUpdateManager()
    {
        LoadLocaUpdateFromDisk();
    }

    public void Start()
    {
        RequestLocaUpdateInfo();
    }

    public void RequestLocaUpdateInfo()
    {
        TimeAtLastLocaRequest = Time.time;

        // send translation webservice call
        string languageId = DraroviaGlobals.GameLanguageLowerCase;
        Webservices.Instance.SendRequest<WSResponseLocaUpdate>(new WSRequestLocaUpdate(languageId), this);
    }

    public void Update()
    {
        if(Time.time > TimeAtLastLocaRequest + locaRequestInterval)
        {
            RequestLocaUpdateInfo();
        }
    }
        
    private void LoadLocaUpdateFromDisk()
    {
        if(LocalLocaVersion > 0)
        {
            // Read local loca database and apply translations.
            try
            {   
                string locaFilePath = GetLocaFileFullPath(LocalLocaLanguage);
                Loca.ReadTranslations(Loca.LocaFileReadMethod.SystemIO, locaFilePath);
                GameController.PerformAutoLocalization();
            }
            catch (System.Exception e)
            {
                log.Error(Logger.User.Welvetro, "Cannot read loca file from cache: " + GetLocaFileFullPath(LocalLocaLanguage) + " - e = " + e.Message);
            }
        }
    }

    public void OnWebserviceResponse(WSResponseLocaUpdate validResponse)
    {
        log.InfoJG("validResponse = " + validResponse.ToString());

        // If version number of server is higher than local then download update file
        bool updateRequired = false;

        // && binds tighter than ||, so an update happens when the server version is higher, or
        // when the language differs and the server version is above 0. For example, local 3 "en"
        // with reply 2 "de" downloads, but reply 2 "en" does not.
        if(validResponse.Version > LocalLocaVersion || validResponse.LanguageId != LocalLocaLanguage && validResponse.Version > 0) {
            updateRequired = true;
        }

        log.InfoJG("updateRequired = " + updateRequired.ToString());

        if(updateRequired)
        {
            // Checked here as well, since DownloadLocaFile would otherwise log an error and drop
            // the request.
            if(!GameController.Instance.DownloadManager.IsLocaDownloadInProgress)
            {
                GameController.Instance.DownloadManager.DownloadLocaFile(validResponse.Url, LocaUpdateDownloadFinished, validResponse);
            }
            else
            {
                log.Warn(Logger.User.Fendario, "Failed to load loca update because a loca download is already in progress and not finished.");
            }
        }
    }

    public void OnWebserviceError(WSResponseLocaUpdate errorResponse)
    {
        log.Error(Logger.User.Fendario, "Failed to download loca update information.");
    }

    private void LocaUpdateDownloadFinished(string locaFileText, string error, WSResponseLocaUpdate downloadInfo)
    {
        if(string.IsNullOrEmpty(error))
        {
            log.InfoJG("loca file = " + locaFileText);

            // Write loca file and local loca version
            log.InfoJG("Writing loca file to '" + GetLocaFileFullPath(downloadInfo.LanguageId) + "'");

            try
            {
                // The file is written before the version is stored. A failed write therefore keeps
                // the old version and language, and the next check retries.
                File.WriteAllText(GetLocaFileFullPath(downloadInfo.LanguageId), locaFileText);

                PlayerPrefs.SetInt(locaVersionPrefsKey, downloadInfo.Version);
                PlayerPrefs.SetString(locaLanguageIdPrefsKey, downloadInfo.LanguageId);
            }
            catch (System.Exception e)
            {
                log.Error(Logger.User.Welvetro, "Cannot write loca file to cache: " + GetLocaFileFullPath(downloadInfo.LanguageId) + " - e = " + e.Message);
            }

            // Runs even after a failed write, and then reads the file for whichever language is
            // stored.
            LoadLocaUpdateFromDisk();
        }
        else
        {
            log.Error(Logger.User.Fendario, "Failed to download loca update. Error: " + error);
        }
    }

    private string GetLocaFileFullPath(string languageId)
    {
        return DraroviaGlobals.DownloadableFolderPath + "translations_" + languageId + ".txt";
    }
}
