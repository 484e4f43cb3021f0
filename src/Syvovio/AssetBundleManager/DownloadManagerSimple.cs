/*
 * Runs asset bundle downloads as coroutines on one hidden GameObject that survives scene loads,
 * created on first use of Instance. Each download goes through Unity's cache by URL and version
 * and counts toward IsDownloadInProgress while it runs. On success the bundle is kept in
 * DownloadedBundles, so a later request for the same URL and version is answered from memory.
 * Callers get the bundle or error through an optional callback. UnloadStageAssetBundle frees a
 * loaded bundle and removes it from that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace Syvovio.AssetBundleManager
{

	public sealed class DownloadManagerSimple : MonoBehaviour
	{
		/// <summary>
		/// Runs when AddComponent creates the component, so the lists exist before any download
		/// starts.
		/// </summary>
		public DownloadManagerSimple()
		{
			NumDownloadsInProgress = 0;

			DownloadedBundles = new List<AssetBundleData>();

			CurrentlyDownloadingStages = new List<AssetBundleDescription>();
		}


		private static readonly Logger log = new Logger(typeof(DownloadManagerSimple));


		public delegate void AssetBundleDownloadFinished(AssetBundle assetBundle, AssetBundleDescription stageDescription, string error);

		// singleton pattern
		private static DownloadManagerSimple instance = null;
		public static DownloadManagerSimple Instance
		{
			get
			{ 
				if (instance == null)
				{
					instance = LoadDownloadManager();
				}

				return instance; 
			}
		}

		private static DownloadManagerSimple LoadDownloadManager()
		{
			log.Info(Logger.User.Fendario, "Loading DownloadManager...");

			GameObject downloadManagerObject = new GameObject("download_manager_simple");
			DontDestroyOnLoad(downloadManagerObject);
			return downloadManagerObject.AddComponent<DownloadManagerSimple>();
		}

		private int NumDownloadsInProgress { get; set; }

		public bool IsDownloadInProgress
		{
			get
			{
				return NumDownloadsInProgress > 0;
			}
		}

		public float CurrentDownloadProgress { get; set; }
		public int LastStartedDownloadStage { get; private set; }

		public List<AssetBundleData> DownloadedBundles { get; set; }
		private List<AssetBundleDescription> CurrentlyDownloadingStages { get; set; }

		/// <summary>
		/// LastStartedDownloadStage is set even when nothing is downloaded. A bundle already in
		/// memory goes to the callback inside this call with a null error. Otherwise the coroutine
		/// runs up to its first yield before this returns, so IsDownloadInProgress is already true
		/// afterwards.
		/// </summary>
		public void DownloadStageAssetBundle(AssetBundleDescription stageDescription, AssetBundleDownloadFinished stageDownloadFinishedDelegate)
		{
			log.InfoJG("DownloadAssetBundle(url = " + stageDescription.Url + ", bundleVersion = " + stageDescription.Version + ")");

			LastStartedDownloadStage = stageDescription.UniqueID;

			// check if this asset bundle is already downloaded
			if (DownloadedBundles.Exists(item => item.AssetBundleDescription.Url == stageDescription.Url && item.AssetBundleDescription.Version == stageDescription.Version))
			{
				log.Warn(Logger.User.Fendario, "Bundle '" + stageDescription.Url + "' with version '" + stageDescription.Version + "' already downloaded. Not downloading again.");
				if (stageDownloadFinishedDelegate != null)
					stageDownloadFinishedDelegate(GetLoadedAssetBundle(stageDescription.Url, stageDescription.Version), stageDescription, null);
			}
			else
			{
				StartCoroutine(DownloadAssetBundleCoroutine(stageDescription, stageDownloadFinishedDelegate));
			}
		}

		/// <summary>
		/// CurrentDownloadProgress reflects whichever download polled last and keeps its value
		/// after downloads end.
		/// </summary>
		private IEnumerator DownloadAssetBundleCoroutine(AssetBundleDescription stageDescription, AssetBundleDownloadFinished stageDownloadFinishedDelegate)
		{
			NumDownloadsInProgress++;
			CurrentlyDownloadingStages.Add(stageDescription);

			WWW www = WWW.LoadFromCacheOrDownload(stageDescription.Url, stageDescription.Version);
			while (!www.isDone)
			{
				CurrentDownloadProgress = www.progress;
				yield return null;
			}

			NumDownloadsInProgress--;

			CurrentlyDownloadingStages.Remove(stageDescription);

			// A failed download is not stored, so a later request for the same URL and version
			// downloads again.
			if (string.IsNullOrEmpty(www.error))
			{
				DownloadedBundles.Add(new AssetBundleData(stageDescription, www.assetBundle));
				log.InfoJG("DownloadedBundles.Add(new StageAssetBundle(Stage: " + stageDescription.UniqueID + ", Version: " + stageDescription.Version + ", " + www.assetBundle + ")");
			}

			if (stageDownloadFinishedDelegate != null)
			{
				if (string.IsNullOrEmpty(www.error))
					stageDownloadFinishedDelegate(www.assetBundle, stageDescription, www.error);
				else
					stageDownloadFinishedDelegate(null, stageDescription, www.error);
			}
		}

		public AssetBundle GetLoadedAssetBundle(string url, int version)
		{
			AssetBundleData assetBundleData = DownloadedBundles.Find(item => item.AssetBundleDescription.Url == url && item.AssetBundleDescription.Version == version);
			if (assetBundleData != null)
			{
				return assetBundleData.AssetBundle;
			}
			return null;
		}

		/// <summary>
		/// Unloads the first loaded bundle with this URL, whatever its version; Unload(true) also
		/// destroys objects already loaded from it.
		/// </summary>
		public void UnloadStageAssetBundle(string url)
		{
			log.InfoJG("UnloadStageAssetBundle(" + url + ")");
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

		public bool IsDownloadingStage(int stage)
		{
			if (CurrentlyDownloadingStages != null)
				return CurrentlyDownloadingStages.Exists(item => item.UniqueID == stage);
			else
				return false;
		}
	}

}
