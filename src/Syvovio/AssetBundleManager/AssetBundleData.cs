using UnityEngine;

namespace Syvovio.AssetBundleManager
{
	// A downloaded bundle together with the description it was downloaded from.
	public sealed class AssetBundleData
	{
		public AssetBundleData(AssetBundleDescription assetBundleDescription, AssetBundle assetBundle)
		{
			AssetBundleDescription = assetBundleDescription;
			AssetBundle = assetBundle;
		}

		public AssetBundleDescription AssetBundleDescription { get; private set; }

		public AssetBundle AssetBundle { get; private set; }
	}
}
