using System.Collections;
using System.Collections.Generic;

namespace Syvovio.AssetBundleManager
{
	// One downloadable bundle. The property names are the JSON keys, since the lists are written to
	// disk by JsonWriter and read back by InitializeFromJSONHashtable.
	public sealed class AssetBundleDescription
	{
		public AssetBundleDescription()
		{
			Url = string.Empty;
			SceneFiles = new List<string>();
		}

		public AssetBundleDescription(AssetBundleDescription other)
		{
			UniqueID = other.UniqueID;
			Version = other.Version;
			Url = other.Url;
			SceneFiles = new List<string>(other.SceneFiles);
		}

		public int UniqueID { get; set; }

		public int Version { get; set; }

		// Absolute URL of the bundle file.
		public string Url { get; set; }

		public List<string> SceneFiles { get; set; }

		public void InitializeFromJSONHashtable(Hashtable jsonHashtable)
		{
			UniqueID = JSONTools.GetInt(jsonHashtable, "UniqueID");
			Version = JSONTools.GetInt(jsonHashtable, "Version");
			Url = JSONTools.GetString(jsonHashtable, "Url");
			SceneFiles = new List<string>();
			ArrayList sceneFiles = JSONTools.GetArrayList(jsonHashtable, "SceneFiles");
			if (sceneFiles != null)
			{
				foreach (object sceneFile in sceneFiles)
				{
					SceneFiles.Add(sceneFile as string);
				}
			}
		}
	}
}
