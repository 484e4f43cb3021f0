/*
 * Downloads stage asset bundles through Unity's cache, and localization text files, as coroutines
 * on this component. Results are reported through callbacks. A stage request first checks
 * DownloadedBundles for the same URL and version and answers at once from memory. Otherwise a
 * coroutine counts the download as in progress, polls its progress each frame, stores the bundle
 * on success and calls back with the bundle or the error. Bundles stay in memory until
 * UnloadStageAssetBundle unloads them by URL. Localization downloads run one at a time, guarded by
 * IsLocaDownloadInProgress.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Syvovio.AssetBundleManager;

public sealed class DownloadManager : MonoBehaviour
{
    /// <summary>
	/// Determines if a download is in progress
	/// </summary>
	public bool IsDownloadInProgress { get { return NumDownloadsInProgress > 0; } }

	/// <summary>
	/// A counter rather than a flag, so overlapping stage downloads keep IsDownloadInProgress true
	/// until the last one ends.
	/// </summary>
	private int NumDownloadsInProgress { get; set; }

	/// <summary>
	/// The download progress (0-1)
	/// </summary>
	public float CurrentDownloadProgress { get; set; }

	/// <summary>
	/// Set as soon as a stage request arrives, even when the request is then answered from memory.
	/// </summary>
	public int LastStartedDownloadStage { get; private set; }

	/// <summary>
	/// Keeps all downloaded bundles in memory.
	/// </summary>
	public List<AssetBundleData> DownloadedBundles { get; set; }

    private List<AssetBundleDescription> CurrentlyDownloadingStages { get; set; }

	public bool IsLocaDownloadInProgress { get; private set; }

	private static readonly Logger log = new Logger(typeof(DownloadManager));

    /// <summary>
    /// The collections are created here, so they exist before any download call.
    /// </summary>
    public DownloadManager()
	{
		IsLocaDownloadInProgress = false;
        NumDownloadsInProgress = 0;
        DownloadedBundles = new List<AssetBundleData>();
        CurrentlyDownloadingStages = new List<AssetBundleDescription>();
	}

    /// <summary>
    /// Starts the download of a stage asset bundle unless it has already been downloaded
    /// </summary>
    /// <param name="stageDescription"></param>
    /// <param name="stageDownloadFinishedDelegate"></param>
    public void DownloadStageAssetBundle(AssetBundleDescription stageDescription, StageAssetBundleDownloadFinished stageDownloadFinishedDelegate)
    {
        log.InfoJG("DownloadAssetBundle(url = " + stageDescription.Url + ", bundleVersion = " + stageDescription.Version.ToString() + ")");

        LastStartedDownloadStage = stageDescription.UniqueID;

        // A match needs both URL and version. The same URL with another version counts as not
        // downloaded and is fetched again.
        if (DownloadedBundles.Exists(
            (item) => item.AssetBundleDescription.Url == stageDescription.Url &&
                item.AssetBundleDescription.Version == stageDescription.Version))
        {
            log.Warn(Logger.User.Fendario, "Bundle '" + stageDescription.Url + "' with version '" + stageDescription.Version.ToString() + "' already downloaded. Not downloading again.");
            if (stageDownloadFinishedDelegate != null)
            {
                // The in-memory path passes a null error, just as a successful download does.
                stageDownloadFinishedDelegate(GetLoadedAssetBundle(stageDescription.Url, stageDescription.Version), stageDescription, null);
            }
        }
        else
        {
            StartCoroutine(DownloadAssetBundleCoroutine(stageDescription, stageDownloadFinishedDelegate));
        }
    }

    /// <summary>
    /// Downloads the asset bundle. Starts one new download per stage.
    /// </summary>
    /// <param name="stageDescription"></param>
    /// <param name="stageDownloadFinishedDelegate"></param>
    private IEnumerator DownloadAssetBundleCoroutine(AssetBundleDescription stageDescription, StageAssetBundleDownloadFinished stageDownloadFinishedDelegate)
    {
        // These updates run before the first yield, so IsDownloadingStage is already true when
        // StartCoroutine returns.
        NumDownloadsInProgress++;
        CurrentlyDownloadingStages.Add(stageDescription);

        // The version acts as a cache key. A bundle cached with that version is loaded from disk
        // instead of fetched.
        WWW www = WWW.LoadFromCacheOrDownload(stageDescription.Url, stageDescription.Version);

        while (!www.isDone)
        {
            CurrentDownloadProgress = www.progress;
            yield return null;
        }

        // The bookkeeping is undone before the error check, so a failed download also leaves the
        // in-progress state.
        NumDownloadsInProgress--;
        CurrentlyDownloadingStages.Remove(stageDescription);

        // Only successful bundles enter DownloadedBundles. After a failure there is nothing to
        // find, so the next request downloads again.
        if (string.IsNullOrEmpty(www.error))
        {
            DownloadedBundles.Add(new AssetBundleData(stageDescription, www.assetBundle));
            log.InfoJG("DownloadedBundles.Add(new StageAssetBundle(Stage: " + stageDescription.UniqueID.ToString() + ", Version: " + stageDescription.Version.ToString() + ", " + www.assetBundle + ")");
        }

        if (stageDownloadFinishedDelegate != null)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                stageDownloadFinishedDelegate(www.assetBundle, stageDescription, www.error);
            }
            else
            {
                // On error the callback receives a null bundle along with the error text.
                stageDownloadFinishedDelegate(null, stageDescription, www.error);
            }
        }
    }

    /// <summary>
    /// Called by method DownloadLocaFileCoroutine when download is finished.
    /// </summary>
    /// <param name="locaFileContent"></param>
    /// <param name="error"></param>
    public delegate void LocaFileDownloadFinished(string locaFileContent, string error, WSResponseLocaUpdate downloadInfo);

    public void DownloadLocaFile(string locaFileUrl, LocaFileDownloadFinished locaFileDownloadFinished, WSResponseLocaUpdate downloadInfo)
    {
        log.InfoJG("DownloadLocaFile(" + locaFileUrl + ")");

        // Without a callback the download is not started at all.
        if (locaFileDownloadFinished != null)
        {
            StartCoroutine(DownloadLocaFileCoroutine(locaFileUrl, locaFileDownloadFinished, downloadInfo));
        }
        else
        {
            log.Error(Logger.User.Fendario, "Given LocaFileDownloadFinished callback is null. Not starting download as there is no way to notify the game about the success of the download.");
        }
    }

    private IEnumerator DownloadLocaFileCoroutine(string locaFileUrl, LocaFileDownloadFinished locaFileDownloadFinished, WSResponseLocaUpdate downloadInfo)
    {
        // The guard sits inside the coroutine. A second request while one is running is logged and
        // dropped without any callback.
        if (!IsLocaDownloadInProgress)
        {
            IsLocaDownloadInProgress = true;

            WWW www = new WWW(locaFileUrl);

            yield return www;

            if (locaFileDownloadFinished != null)
            {
                // The text and error are passed on as WWW reports them, and downloadInfo is passed
                // through unchanged.
                locaFileDownloadFinished(www.text, www.error, downloadInfo);
            }

            // Cleared only after the callback, so IsLocaDownloadInProgress is still true while the
            // callback runs.
            IsLocaDownloadInProgress = false;
        }
        else
        {
            log.Error(Logger.User.Fendario, "Loca Download is already in progress. Returning without starting this download. Wait for the other download to be finished before starting another loca file download.");
        }
    }

	/// <summary>
	/// Returns the loaded asset bundle or null if it has not been loaded. Since loading counts as downloading it is still required to be finished.
	/// </summary>
	/// <param name="url">URL.</param>
	public AssetBundle GetLoadedAssetBundle(string url, int version)
	{
        // Returns the first entry with both this URL and this version, or null if there is none.
        AssetBundleData downloadedBundle = DownloadedBundles.Find((item) => item.AssetBundleDescription.Url == url && item.AssetBundleDescription.Version == version);

		if(downloadedBundle != null)
		{
			return downloadedBundle.AssetBundle;
		}
		else
		{
			return null;
		}
	}

    /// <summary>
    /// Unloads all stage assets of the bundle from the memory
    /// </summary>
    /// <param name="url"></param>
    public void UnloadStageAssetBundle(string url)
    {
        log.InfoJG("UnloadStageAssetBundle(" + url + ")");

        // Looks up by URL only, so if one URL has several versions, the first in the list is
        // unloaded. Unload(true) also destroys objects already loaded from the bundle.
        AssetBundleData downloadedBundle = DownloadedBundles.Find(item => item.AssetBundleDescription.Url == url);
        if (downloadedBundle != null)
        {
            downloadedBundle.AssetBundle.Unload(true);
            DownloadedBundles.Remove(downloadedBundle);
        }
        else
        {
            log.Error(Logger.User.Fendario, "Failed to unload stage asset bundle for Url: " + url);
        }
    }

    /// <summary>
    /// Returns true if the given stage is found in CurrentlyDownloadingStages
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public bool IsDownloadingStage(int stage)
    {
        // Matches by UniqueID, not by URL.
        return CurrentlyDownloadingStages != null &&
            CurrentlyDownloadingStages.Exists(item => item.UniqueID == stage);
    }

    /// <summary>
    /// Callback shape for stage downloads. The bundle is null whenever error is set by a failed
    /// download.
    /// </summary>
    public delegate void StageAssetBundleDownloadFinished(AssetBundle assetBundle, AssetBundleDescription stageDescription, string error);
}
