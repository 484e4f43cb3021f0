/*
 * Drives the stage asset bundle code against a test server of its own. An AssetBundleManager is
 * created, started and ticked by hand, and the download managers are called directly. The first
 * test downloads both bundles, loads them from the cache after a restart, then edits the server's
 * list so that stage 2 has an update and downloads it through the game's DownloadManager. The
 * second test checks that a pack asked for during the bulk download waits its turn. WaitForBundles
 * asserts on every tick that no more than one pack is downloading.
 */
using System.IO;
using System.Linq;
using Syvovio.AssetBundleManager;
using UnityEngine;
using Xunit;

// Stage asset bundles (issue 12): the AssetBundleManager as a caller starts and ticks it, and
// DownloadManager's stage calls.
public class StageBundlesTests : GameTest
{
	[Fact]
	public void BundlesDownloadOneAtATimeComeFromTheCacheAtTheNextStartAndUpdatesAreReported()
	{
		GameServer server = OwnServer();
		StartGame();
		AssetBundleManager manager = new AssetBundleManager(server.BaseUrl, "stages.php");
		manager.Start();
		// This waits until both bundles listed on the server are recorded as downloaded.
		WaitForBundles(manager, () => manager.DownloadedAssetBundlesInfo.AssetBundles.Count == 2);
		// The download record in the game's data directory lists stage 2 at version 1.
		Assert.Contains("\"UniqueID\":2,\"Version\":1", File.ReadAllText(Path.Combine(dataDir, "downloaded_content.dat")));
		Assert.False(manager.AreNewOrUpdatedAssetBundlesOnServer());

		string stage1 = server.BaseUrl + "/files/stage_1.unity3d";
		// With stage 1's file deleted on the server, after the restart it can only come from the
		// cache. The new list raises stage 2 to version 2.
		File.Delete(Path.Combine(server.DataDir, "files", "stage_1.unity3d"));
		File.WriteAllText(Path.Combine(server.DataDir, "bundles.json"),
			"{\"AssetBundles\":[{\"UniqueID\":1,\"Version\":1,\"Url\":\"stage_1.unity3d\"},{\"UniqueID\":2,\"Version\":2,\"Url\":\"stage_2.unity3d\"}]}");
		StartGame();
		manager = new AssetBundleManager(server.BaseUrl, "stages.php");
		// Stage 1 is already loaded after the restart, even though the server no longer has its
		// file.
		Assert.NotNull(DownloadManagerSimple.Instance.GetLoadedAssetBundle(stage1, 1));
		// A bundle asked for again is handed to the caller at once.
		AssetBundle again = null;
		DownloadManagerSimple.Instance.DownloadStageAssetBundle(manager.DownloadedAssetBundlesInfo.GetLatestDownloadedAssetBundlesDescription(1), (bundle, stage, error) => again = bundle);
		Assert.Same(DownloadManagerSimple.Instance.GetLoadedAssetBundle(stage1, 1), again);
		manager.Start();
		// After Start the manager compares against the server's list; Single then requires exactly
		// one updatable bundle.
		WaitFor(manager.AreNewOrUpdatedAssetBundlesOnServer);
		AssetBundleDescription update = manager.GetUpdatableAssetBundles().Single();
		Assert.Equal(2, update.Version);
		// Unloading by URL drops the loaded bundle, so the lookup then returns null.
		DownloadManagerSimple.Instance.UnloadStageAssetBundle(stage1);
		Assert.Null(DownloadManagerSimple.Instance.GetLoadedAssetBundle(stage1, 1));

		DownloadManager downloads = GameController.Instance.DownloadManager;
		AssetBundle finished = null;
		downloads.DownloadStageAssetBundle(update, (bundle, stage, error) => finished = bundle);
		// The download counts as running as soon as the call returns, and the flag clears once the
		// callback has handed over the bundle.
		Assert.True(downloads.IsDownloadingStage(2));
		WaitFor(() => finished != null);
		Assert.False(downloads.IsDownloadingStage(2));
		Assert.Same(finished, downloads.GetLoadedAssetBundle(update.Url, 2));
		// A second request for a bundle that is already loaded yields the same object.
		downloads.DownloadStageAssetBundle(update, (bundle, stage, error) => again = bundle);
		Assert.Same(finished, again);
		downloads.UnloadStageAssetBundle(update.Url);
		Assert.Null(downloads.GetLoadedAssetBundle(update.Url, 2));
	}

	[Fact]
	public void APackAskedForDuringTheBulkDownloadIsDownloadedAfterItNotAlongside()
	{
		GameServer server = OwnServer();
		StartGame();
		AssetBundleManager manager = new AssetBundleManager(server.BaseUrl, "stages.php");
		manager.Start();
		// Stage 2 is requested while the bulk download runs, and the one-pack-at-a-time rule must
		// still hold.
		manager.StartDownloadAssetBundle(2);
		WaitForBundles(manager, () => manager.DownloadedAssetBundlesInfo.AssetBundles.Count == 2);

		// An update of a cached pack comes only on request, here while a new pack downloads.
		string files = Path.Combine(server.DataDir, "files");
		// Stage 3 is a copy of stage 2's file listed as a new pack, and stage 2 is raised to
		// version 2.
		File.Copy(Path.Combine(files, "stage_2.unity3d"), Path.Combine(files, "stage_3.unity3d"));
		File.WriteAllText(Path.Combine(server.DataDir, "bundles.json"), "{\"AssetBundles\":[{\"UniqueID\":1,\"Version\":1,\"Url\":\"stage_1.unity3d\"},"
			+ "{\"UniqueID\":2,\"Version\":2,\"Url\":\"stage_2.unity3d\"},{\"UniqueID\":3,\"Version\":1,\"Url\":\"stage_3.unity3d\"}]}");
		StartGame();
		manager = new AssetBundleManager(server.BaseUrl, "stages.php");
		manager.Start();
		manager.StartDownloadAssetBundle(2);
		// Both the new pack and the requested update of stage 2 must end up stored locally.
		WaitForBundles(manager, () => manager.GetLatestLocalVersionOfAssetBundle(3) == 1 && manager.GetLatestLocalVersionOfAssetBundle(2) == 2);
	}

	// Ticks the manager once a frame until the condition holds; never two packs download at once.
	void WaitForBundles(AssetBundleManager manager, System.Func<bool> condition)
	{
		WaitFor(() =>
		{
			manager.Update();
			// The method group passes each stage id from 1 to 3 to IsDownloadingStage, and the
			// ones still downloading are counted.
			Assert.True(Enumerable.Range(1, 3).Count(DownloadManagerSimple.Instance.IsDownloadingStage) <= 1);
			return condition();
		});
	}
}
