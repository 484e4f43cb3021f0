using System.Collections;
using System.Collections.Generic;
using Syvovio.syscore;
using UnityEngine;

namespace Syvovio.AssetBundleManager
{
    /**
         * Described which asset bundles are already on device
         */
    public sealed class DownloadedAssetBundlesInfo : WSAbstractResponseSimple
    {
        public DownloadedAssetBundlesInfo()
        {
            AssetBundles = new List<AssetBundleDescription>();
        }

        public List<AssetBundleDescription> AssetBundles { get; set; } // holds all downloaded asset bundles (only the latest version per asset bundle unique id!)

        /// <summary>
        /// The reply must hold an "AssetBundles" array. If it is missing or not an array, the loop
        /// throws.
        /// </summary>
        public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
        {
            // Replaces the list, so entries from any earlier initialization are dropped rather
            // than merged.
            AssetBundles = new List<AssetBundleDescription>();

            foreach (var abDescriptionData in jsonHashtable["AssetBundles"] as ArrayList)
            {
                AssetBundleDescription assetBundleDescription = new AssetBundleDescription();
                assetBundleDescription.InitializeFromJSONHashtable(abDescriptionData as Hashtable);
                AssetBundles.Add(assetBundleDescription);
            }
        }

        public int GetLatestDownloadedAssetBundleVersion(int assetBundleUniqueID)
        {
            var abDescription = AssetBundles.Find((item) => item.UniqueID == assetBundleUniqueID);
            if (abDescription != null) return abDescription.Version;
            // -1 means not on device. It sits below any real version, so version 0 or higher
            // counts as newer.
            return -1;
        }

        /**
         * Gets the latest downloaded asset bundle info - might return NULL when asset bundle is not on device
         */

        public AssetBundleDescription GetLatestDownloadedAssetBundlesDescription(int assetBundleUniqueID)
        {
            return AssetBundles.Find((item) => item.UniqueID == assetBundleUniqueID);
        }

        /**
         * Sets the latest downloaded asset bundle description, only if version is newer than existing!
         */

        public void SetLatestDownloadedAssetBundleDescription(AssetBundleDescription newAssetBundleDescription)
        {
            var copiedNewAssetBundlesDescription = new AssetBundleDescription(newAssetBundleDescription);

            // Strictly greater, so a description with the same version as the stored one is
            // ignored.
            if (copiedNewAssetBundlesDescription.Version > GetLatestDownloadedAssetBundleVersion(copiedNewAssetBundlesDescription.UniqueID))
            {
                var existingAssetBundleDescription = AssetBundles.Find((item) => item.UniqueID == copiedNewAssetBundlesDescription.UniqueID);
                // Removing the old entry before adding keeps one entry per unique id.
                if (existingAssetBundleDescription != null) AssetBundles.Remove(existingAssetBundleDescription);

                AssetBundles.Add(copiedNewAssetBundlesDescription);
            }
        }
    }
}
