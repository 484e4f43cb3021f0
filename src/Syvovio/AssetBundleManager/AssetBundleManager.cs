/*
 * Tracks which asset bundles the server offers and which versions have been downloaded, and starts
 * downloads through the DownloadManagerSimple singleton. The constructor restores both lists from
 * one-line JSON files under the persistent data path, then asks the download manager to load every
 * recorded bundle still in Unity's cache. Start sends the first server request. A reply replaces
 * and saves the server list, and both a reply and an error enable fetching of missing bundles.
 * Update must be called repeatedly: it re-requests the list every ten minutes and, while no
 * download runs, starts a missing bundle or the single bundle asked for. Each successful download
 * is recorded and saved.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;


namespace Syvovio.AssetBundleManager
{


	public sealed class AssetBundleManager : IWSResponseHandlerSimple<DownloadableAssetBundlesInfo>
	{
		private static readonly Logger log = new Logger(typeof(AssetBundleManager));

		/// <summary>
		/// The base URL is set on WSClientSimple itself, not on an instance.
		/// DownloadedAssetBundlesInfo must exist before the loads: a missing or empty file leaves
		/// that empty list in place, and LoadCachedAssetBundles reads it.
		/// </summary>
		public AssetBundleManager(string assetBundleAPIBaseUrl, string assetBundleAPIScript)
		{
			WSClientSimple.ServerBaseUrl = assetBundleAPIBaseUrl;
			AssetBundleAPIScript = assetBundleAPIScript;

			DownloadedAssetBundlesInfo = new DownloadedAssetBundlesInfo();

			ServerSideAssetBundlesInfo = null;

			DownloadMissingAssetBundles = false;

			DownloadBundleUniqueID = -1;

			LoadDownloadedAssetBundlesInfoFromDisk();

			LoadServerSideAssetBundlesInfoFromDisk();

			LoadCachedAssetBundles();
		}

		public DownloadableAssetBundlesInfo ServerSideAssetBundlesInfo { get; private set; }
		public DownloadedAssetBundlesInfo DownloadedAssetBundlesInfo { get; private set; }
		private static readonly float infoRequestInterval = 600;      // 10min
		/// <summary>
		/// Starts at 0, so even without Start, Update sends a request once Time.time passes 600.
		/// </summary>
		private float TimeAtLastServerSideInfoRequest { get; set; }
		/// <summary>
		/// Cleared only by a failed download with an error other than the already-loaded one, which
		/// halts the missing-bundle loop until the next server reply or error.
		/// </summary>
		private bool DownloadMissingAssetBundles { get; set; }
		/// <summary>
		/// A single bundle request stays pending until the callback of that bundle's download resets
		/// it to -1. It is therefore retried every Update while the bundle is not up to date.
		/// </summary>
		private int DownloadBundleUniqueID { get; set; }    // -1 = not requested yet, >= 0 = id of bundle to download

		private string AssetBundleAPIScript { get; set; }
		private string DownloadableAssetsInfoFilePath
		{
			get { return Application.persistentDataPath + "/downloadable_content.dat"; }
		}
		private string DownloadedAssetsInfoFilePath
		{
			get { return Application.persistentDataPath + "/downloaded_content.dat"; }
		}
		public bool ExistsServerSideAssetBundleInfo { get { return ServerSideAssetBundlesInfo != null; } }
		public int NumAssetBundlesOnServer
		{
			get
			{
				if (ServerSideAssetBundlesInfo != null)
					return ServerSideAssetBundlesInfo.AssetBundles.Count;
				return 0;
			}
		}

		public void Start()
		{
			RequestDownloadableAssetBundles();
		}

		/// <summary>
		/// The timer is reset before sending, so the next periodic request counts from now whether
		/// or not this one succeeds. Platforms other than iPhone and Android report
		/// StandaloneWindows. With script "api" on Android the path is
		/// "/api?platform=Android&amp;unityVersion=" plus the escaped engine version.
		/// </summary>
		public void RequestDownloadableAssetBundles()
		{
			TimeAtLastServerSideInfoRequest = Time.time;

			string platform = "StandaloneWindows";
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				platform = "iOS";
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				platform = "Android";
			}
			string unityVersion = Application.unityVersion;

			string servicePath = "/" + AssetBundleAPIScript + "?platform=" + platform
				+ "&unityVersion=" + WWW.EscapeURL(unityVersion);

			WSClientSimple.Instance.SendRequest<DownloadableAssetBundlesInfo>(servicePath, this);
		}

		public void Update()
		{

			// update assetbundle infos periodically
			if (Time.time > TimeAtLastServerSideInfoRequest + infoRequestInterval)
			{
				RequestDownloadableAssetBundles();
			}

			// Nothing is downloaded until a server list exists, either read from disk or received.
			if (ServerSideAssetBundlesInfo != null)
			{
				if (!DownloadManagerSimple.Instance.IsDownloadInProgress)
				{
					// Takes the first bundle in server order with no cached recorded version. A
					// bundle cached in an older version counts as cached here, so only the
					// single-bundle path below fetches updates.
					foreach (AssetBundleDescription assetBundleDescription in ServerSideAssetBundlesInfo.AssetBundles)
					{
						// download missing assetbundles
						if (DownloadMissingAssetBundles && !IsAssetBundleCached(assetBundleDescription.UniqueID))
						{
							log.InfoJG("Asset Bundle " + assetBundleDescription.UniqueID + " (version " + assetBundleDescription.Version + ") needs to be downloaded. Url = " + assetBundleDescription.Url);

							DownloadManagerSimple.Instance.DownloadStageAssetBundle(assetBundleDescription, AssetBundleDownloadFinished);
							break;
						}
					}

					// download specified single bundle, unless the loop above has just started one
					if (DownloadBundleUniqueID != -1 && !DownloadManagerSimple.Instance.IsDownloadInProgress)
					{
						// An ID missing from the server list, or already up to date, starts
						// nothing and stays set.
						AssetBundleDescription singleAssetBundleDescription = ServerSideAssetBundlesInfo.AssetBundles.Find(item => item.UniqueID == DownloadBundleUniqueID);
						if (singleAssetBundleDescription != null && !IsAssetBundleUpToDate(singleAssetBundleDescription.UniqueID))
						{
							log.InfoJG("Asset Bundle " + singleAssetBundleDescription.UniqueID + " (version " + singleAssetBundleDescription.Version + ") needs to be downloaded. Url = " + singleAssetBundleDescription.Url);

							DownloadManagerSimple.Instance.DownloadStageAssetBundle(singleAssetBundleDescription, AssetBundleDownloadFinished);
						}
					}
				}
			}
		}

		public void StartDownloadMissingAssetBundles()
		{
			DownloadMissingAssetBundles = true;
		}

		/// <summary>
		/// Only one bundle can be pending; a second call replaces the first ID.
		/// </summary>
		public void StartDownloadAssetBundle(int assetBundleID)
		{
			DownloadBundleUniqueID = assetBundleID;
		}

		/// <summary>
		/// Used as the callback of every download this manager starts. On the error about a file
		/// already loaded from another bundle, the loaded bundle with this URL is unloaded and
		/// downloaded again with this same callback.
		/// </summary>
		private void AssetBundleDownloadFinished(AssetBundle downloadedBundle, AssetBundleDescription assetBundleDescription, string error)
		{
			log.InfoJG("AssetBundleDownloadFinished (stage = " + assetBundleDescription.UniqueID.ToString() + ") " + error);

			if (!string.IsNullOrEmpty(error))
			{
				if (error.Contains("Cannot load cached AssetBundle. A file of the same name is already loaded from another AssetBundle."))
				{
					DownloadManagerSimple.Instance.UnloadStageAssetBundle(assetBundleDescription.Url);
					DownloadManagerSimple.Instance.DownloadStageAssetBundle(assetBundleDescription, AssetBundleDownloadFinished);
				}
				else
				{
					DownloadMissingAssetBundles = false;
					log.Error(Logger.User.Fendario, "Failed to download asset bundle. Error: " + error);
				}
			}
			else
			{
				// Recording this version lets IsAssetBundleCached find it, so the missing-bundle
				// loop moves on to the next bundle.
				DownloadedAssetBundlesInfo.SetLatestDownloadedAssetBundleDescription(assetBundleDescription);
				SaveDownloadedAssetBundlesInfoToDisk();
			}

			// Cleared on success and failure alike, so after a failed download the bundle must be
			// requested again.
			if (assetBundleDescription.UniqueID == DownloadBundleUniqueID)
				DownloadBundleUniqueID = -1;
		}

		/// <summary>
		/// Counts scenes from the downloaded record, not the server list, which only has to exist;
		/// 0 when either is missing.
		/// </summary>
		public int GetNumScenesForAssetBundle(int assetBundleUniqueID)
		{
			if (ServerSideAssetBundlesInfo != null)
			{
				AssetBundleDescription downloadedAssetBundleDescription = DownloadedAssetBundlesInfo.AssetBundles.Find(item => item.UniqueID == assetBundleUniqueID);

				if (downloadedAssetBundleDescription != null)
					return downloadedAssetBundleDescription.SceneFiles.Count;
			}

			return 0;
		}

		public bool IsAssetBundleCached(int assetBundleUniqueID)
		{
			bool isCached = false;

			if (ServerSideAssetBundlesInfo != null)
			{
				int cachedVersion = GetLatestLocalVersionOfAssetBundle(assetBundleUniqueID);

				if (cachedVersion >= 0)
					isCached = true;
			}

			return isCached;
		}

		/// <summary>
		/// Tests the server's current version. With server version 3 and only version 2 cached,
		/// this gives false while IsAssetBundleCached gives true.
		/// </summary>
		public bool IsAssetBundleUpToDate(int assetBundleUniqueID)
		{
			bool isUpToDate = false;

			if (ServerSideAssetBundlesInfo != null)
			{
				AssetBundleDescription serverAssetBundleDescription = ServerSideAssetBundlesInfo.AssetBundles.Find(item => item.UniqueID == assetBundleUniqueID);

				if (serverAssetBundleDescription != null)
					isUpToDate = Caching.IsVersionCached(serverAssetBundleDescription.Url, serverAssetBundleDescription.Version);
			}

			return isUpToDate;
		}

		/// <summary>
		/// Reads only the first line, where the save writes the whole JSON. A missing or empty file
		/// returns false and leaves the constructor's empty list.
		/// </summary>
		private bool LoadDownloadedAssetBundlesInfoFromDisk()
		{
			string filePath = DownloadedAssetsInfoFilePath;
			if (!File.Exists(filePath))
				return false;

			using (StreamReader streamReader = new StreamReader(filePath))
			{
				string json = string.Empty;
				if ((json = streamReader.ReadLine()) != null)
				{
					Hashtable jsonObject = MiniJSON.jsonDecode(json) as Hashtable;

					DownloadedAssetBundlesInfo = new DownloadedAssetBundlesInfo();
					DownloadedAssetBundlesInfo.InitializeFromJSONHashtable(jsonObject);

					return true;
				}
				else
				{
					log.Error(Logger.User.Fendario, "Couldn't read '" + filePath + "'.");
				}
			}

			return false;
		}

		private void SaveDownloadedAssetBundlesInfoToDisk()
		{
			using (StreamWriter streamWriter = new StreamWriter(DownloadedAssetsInfoFilePath))
			{
				StringBuilder stringBuilder = new StringBuilder();
				JsonWriter jsonWriter = new JsonWriter(stringBuilder);
				jsonWriter.Write(DownloadedAssetBundlesInfo);
				streamWriter.WriteLine(stringBuilder.ToString());
			}
		}

		/// <summary>
		/// The new object is published only after it is filled, so a missing or empty file leaves
		/// ServerSideAssetBundlesInfo null.
		/// </summary>
		private bool LoadServerSideAssetBundlesInfoFromDisk()
		{
			string filePath = DownloadableAssetsInfoFilePath;

			if (!File.Exists(filePath))
				return false;

			using (StreamReader streamReader = new StreamReader(filePath))
			{
				string json = string.Empty;
				if ((json = streamReader.ReadLine()) != null)
				{
					DownloadableAssetBundlesInfo downloadableAssetBundlesInfo = new DownloadableAssetBundlesInfo();
					Hashtable jsonObject = MiniJSON.jsonDecode(json) as Hashtable;
					downloadableAssetBundlesInfo.InitializeFromJSONHashtable(jsonObject);
					ServerSideAssetBundlesInfo = downloadableAssetBundlesInfo;
					ServerSideAssetBundlesInfo.CheckUniqueIDs();

					return true;
				}
				else
				{
					log.Error(Logger.User.Fendario, "Couldn't read '" + filePath + "'. It will be assumed that no asset information has been downloaded yet.");
				}
			}

			// The successful read checks the list before its return, so this check only runs after a
			// failed read.
			if (ServerSideAssetBundlesInfo != null)
				ServerSideAssetBundlesInfo.CheckUniqueIDs();

			return false;
		}

		public bool AreNewOrUpdatedAssetBundlesOnServer()
		{
			if (ServerSideAssetBundlesInfo != null)
				foreach (AssetBundleDescription assetBundleDescription in ServerSideAssetBundlesInfo.AssetBundles)
				{
					if (!IsAssetBundleUpToDate(assetBundleDescription.UniqueID))
						return true;
				}
			return false;
		}

		/// <summary>
		/// Each bundle goes to the download manager with no callback. Because its version is
		/// cached, Unity loads it from disk into DownloadedBundles, where GetLoadedAssetBundle
		/// finds it.
		/// </summary>
		private void LoadCachedAssetBundles()
		{
			if (DownloadedAssetBundlesInfo != null)
			{
				foreach (AssetBundleDescription downloadedAssetBundleDescription in DownloadedAssetBundlesInfo.AssetBundles)
				{
					int cachedVersion = GetLatestLocalVersionOfAssetBundle(downloadedAssetBundleDescription.UniqueID);
					if (cachedVersion >= 0)
					{
						DownloadManagerSimple.Instance.DownloadStageAssetBundle(downloadedAssetBundleDescription, null);
					}
				}
			}
		}

		/// <summary>
		/// Uses the newest recorded download for the ID. A recorded version 4 that Unity evicted
		/// from its cache returns -1, even if version 3 is still cached.
		/// </summary>
		public int GetLatestLocalVersionOfAssetBundle(int assetBundleUniqueID)
		{
			AssetBundleDescription downloadedAssetBundleDescription = DownloadedAssetBundlesInfo.GetLatestDownloadedAssetBundlesDescription(assetBundleUniqueID);
			if (downloadedAssetBundleDescription == null)
				return -1;

			// check if this version of the asset bundle is cached on disk
			if (Caching.IsVersionCached(downloadedAssetBundleDescription.Url, downloadedAssetBundleDescription.Version))
				return downloadedAssetBundleDescription.Version;

			return -1;
		}

		/// <summary>
		/// Same test as AreNewOrUpdatedAssetBundlesOnServer, collecting in server order; empty
		/// without a server list.
		/// </summary>
		public List<AssetBundleDescription> GetUpdatableAssetBundles()
		{
			List<AssetBundleDescription> assetBundleDescriptions = new List<AssetBundleDescription>();
			if (ServerSideAssetBundlesInfo != null)
				foreach (AssetBundleDescription assetBundleDescription in ServerSideAssetBundlesInfo.AssetBundles)
				{
					if (!IsAssetBundleUpToDate(assetBundleDescription.UniqueID))
						assetBundleDescriptions.Add(assetBundleDescription);
				}
			return assetBundleDescriptions;
		}

		/// <summary>
		/// Only the files are removed; the lists in memory stay and are written again at the next
		/// reply or successful download.
		/// </summary>
		public void DeleteInfoFiles()
		{
			if (File.Exists(DownloadableAssetsInfoFilePath))
				File.Delete(DownloadableAssetsInfoFilePath);

			if (File.Exists(DownloadedAssetsInfoFilePath))
				File.Delete(DownloadedAssetsInfoFilePath);
		}

		#region IWSResponseHandlerSimple<DownloadableAssetBundlesInfo> Members

		/// <summary>
		/// Duplicate IDs are only logged. The received object is saved as one JSON line so the
		/// constructor can restore it on the next run.
		/// </summary>
		public void OnWebserviceResponse(DownloadableAssetBundlesInfo validResponse)
		{
			ServerSideAssetBundlesInfo = validResponse;
			if (ServerSideAssetBundlesInfo != null)
				ServerSideAssetBundlesInfo.CheckUniqueIDs();

			StartDownloadMissingAssetBundles();

			using (StreamWriter streamWriter = new StreamWriter(DownloadableAssetsInfoFilePath))
			{
				StringBuilder stringBuilder = new StringBuilder();
				JsonWriter jsonWriter = new JsonWriter(stringBuilder);
				jsonWriter.Write(validResponse);
				streamWriter.WriteLine(stringBuilder.ToString());
			}
		}

		/// <summary>
		/// The previous list, possibly read from disk, stays in use, and the next request still
		/// waits for the ten-minute interval.
		/// </summary>
		public void OnWebserviceError(DownloadableAssetBundlesInfo errorResponse)
		{
			// download missing asset bundles anyways
			StartDownloadMissingAssetBundles();

			log.Error(Logger.User.Fendario, "Failed to download latest asset bundle information.");
		}

		#endregion
	}

}
