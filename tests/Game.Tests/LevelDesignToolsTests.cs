using UnityEngine;
using Xunit;

// The level-design tools (issue 12): a scene's items under /entities encoded as text, and sample
// sequences generated from it.
public class LevelDesignToolsTests : GameTest
{
	[Fact]
	public void TheSceneLayoutIsEncodedAsTextAndThePreviewContinuesIt()
	{
		EncodeItemSequenceAsText encoder = Design("pccpccpccpcc", 2, 10);
		Assert.Equal("pccpccpccpcc", encoder.EncodedSequence);
		Assert.Equal("{\"p\":\"jumppad\", \"c\":\"coin\"}", encoder.SequenceDictionaryJson);

		EngineHost.RunFrame();
		string preview = "";
		foreach (Transform item in GameObject.Find("/3d_preview").transform)
		{
			preview += item.name == "jumppad(Clone)" ? "p" : item.name == "coin(Clone)" ? "c" : "?";
			Assert.Equal(new Vector3(preview.Length * 4 - 4, item.name == "coin(Clone)" ? -125 : -130, 0), item.position);
		}
		Assert.Equal(12, preview.Length);
		Assert.Contains(preview, "pccpccpccpccpccpcc");
	}

	[Fact]
	public void TheNextItemIsDrawnAsOftenAsItFollowsInTheLayout()
	{
		// After a pad, a pad and a coin follow once each.
		Design("pcpp", 1, 3000);
		EngineHost.RunFrame();
		string preview = "";
		foreach (Transform item in GameObject.Find("/3d_preview").transform)
			preview += item.name[0];
		int afterPad = 0, padAfterPad = 0;
		for (int i = 0; i + 1 < preview.Length; i++)
			if (preview[i] == 'j')
			{
				afterPad++;
				if (preview[i + 1] == 'j') padAfterPad++;
			}
		Assert.InRange(padAfterPad / (float)afterPad, 0.45f, 0.55f);
	}

	// Loads a designer's scene: the layout's pads (p) and coins (c) under /entities, 4 apart, the
	// dictionary, the encoder and the generator of that order and length.
	static EncodeItemSequenceAsText Design(string layout, int order, int length)
	{
		EncodeItemSequenceAsText encoder = null;
		EngineHost.RegisterScene("level_design", () =>
		{
			GameObject pad = Build.Prefab("jumppad"), coin = Build.Prefab("coin");
			GameObject entities = Build.Root("entities"), group = Build.Child(entities, "group");
			for (int i = layout.Length - 1; i >= 0; i--)
				Build.Child(i % 2 == 0 ? entities : group, layout[i] == 'p' ? "jumppad" : "coin").transform.position = new Vector3(i * 4, layout[i] == 'p' ? 0 : 5, 0);
			GameObject tools = Build.Root("tools");
			ItemToTextDictionary dictionary = tools.AddComponent<ItemToTextDictionary>();
			dictionary.prefabToCharacterMap = new[] { new PrefabCharacterPair(pad, "p"), new PrefabCharacterPair(coin, "c") };
			encoder = tools.AddComponent<EncodeItemSequenceAsText>();
			encoder.itemToTextDictionary = dictionary;
			GenerateItemSequenceFromText generator = tools.AddComponent<GenerateItemSequenceFromText>();
			generator.itemToTextDictionary = dictionary;
			generator.encodeItemSequenceAsText = encoder;
			generator.failOrMissItemPrefab = Build.Prefab("miss");
			generator.order = order;
			generator.generateLength = length;
		});
		EngineHost.LoadScene("level_design");
		return encoder;
	}
}
