/*
 * Holds the server's list of bundle descriptions, built in order from the "AssetBundles" array of
 * a decoded JSON table. CheckUniqueIDs only logs duplicate IDs and leaves the list unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;


namespace Syvovio.AssetBundleManager
{
	public sealed class DownloadableAssetBundlesInfo : WSAbstractResponseSimple
	{
		private static readonly Logger log = new Logger(typeof(DownloadableAssetBundlesInfo));

		public DownloadableAssetBundlesInfo(List<AssetBundleDescription> downloadableAssetBundles)
			: base()
		{
			AssetBundles = downloadableAssetBundles;
		}

		public DownloadableAssetBundlesInfo()
		{
			AssetBundles = new List<AssetBundleDescription>();
		}

		private List<AssetBundleDescription> assetBundles = new List<AssetBundleDescription>();
		public List<AssetBundleDescription> AssetBundles
		{
			get
			{
				return assetBundles;
			}
			set
			{
				assetBundles = value;
			}
		}


		/// <summary>
		/// Appends to the current list, and a missing or non-array "AssetBundles" entry leaves it
		/// as it was.
		/// </summary>
		public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
		{
			ArrayList assetBundlesArrayList = jsonHashtable["AssetBundles"] as ArrayList;

			if (assetBundlesArrayList != null)
				foreach (object assetBundleHashTableObject in assetBundlesArrayList)
				{
					AssetBundleDescription assetBundleDescription = new AssetBundleDescription();
					assetBundleDescription.InitializeFromJSONHashtable(assetBundleHashTableObject as Hashtable);

					AssetBundles.Add(assetBundleDescription);
				}
		}

		/// <summary>
		/// Each entry is compared with all entries, so an ID used n times is logged n times: IDs 1,
		/// 2, 1 log two errors for ID 1.
		/// </summary>
		public void CheckUniqueIDs()
		{
			if (AssetBundles != null)
			{
				foreach (AssetBundleDescription assetBundleDescription in AssetBundles)
				{
					List<AssetBundleDescription> descriptionsWithSameUniqueID = AssetBundles.FindAll(item => item.UniqueID == assetBundleDescription.UniqueID);

					if (descriptionsWithSameUniqueID.Count > 1)
					{
						log.Error(Logger.User.Fendario, "Duplicate unique id found '" + assetBundleDescription.UniqueID + "'. Asset Bundle System broken. You must give truly unique ids to each asset bundle.");
					}
				}
			}
		}
	}

}
