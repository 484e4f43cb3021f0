/*
 * Places level items by continuing a text one character at a time, where each character maps to an
 * item prefab. For every item, GenerateNextItem finds where the last order characters occur in the
 * section's input string. It counts which character follows each occurrence, draws one in
 * proportion to those counts, and turns it into an item config, a grid-snapped position and an
 * instantiated object. The sliding window CurrentString and the counters are shared across calls.
 * OnInitialize prepares each section, OnGenerateStart clears the state, and the window is
 * re-seeded whenever the section changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class AutoEddingtonItemGenerationMethod : AbstractItemGenerationMethod
{
	/// <summary>
	/// Copies the Eddington section definitions into the base class's list of abstract definitions.
	/// A null default dictionary is only logged, so construction still succeeds.
	/// </summary>
	public AutoEddingtonItemGenerationMethod(List<LevelSectionDefinitionEddington> levelSectionDefinitions, ItemToTextDictionary eddingtonDefaultDictionary)
	{
		LevelSectionDefinitions = new List<AbstractLevelSectionDefinition>();
		levelSectionDefinitions.ForEach(item => LevelSectionDefinitions.Add(item));
		EddingtonDefaultDictionary = eddingtonDefaultDictionary;
        
        if (eddingtonDefaultDictionary == null)
        {
            log.Error(Logger.User.Fendario, "eddingtonDefaultDictionary == null. Make sure it is assigned in the ItemGenerator gameobject in the unity inspector.");    
        }

		LastPlacedItemSection = null;
	}
    
    private static int debugCounter = 0;
    
    /// <summary>
    /// Per-call counts of how often each character follows the current window; rebuilt at the start
    /// of every GenerateNextItem.
    /// </summary>
    private Dictionary<string, int> Probabilities { get; set; }

	private ItemToTextDictionary EddingtonDefaultDictionary { get; set; }
	/// <summary>
	/// Sliding window of order characters that the next character is predicted from; when it is
	/// empty, the next call draws a new random seed.
	/// </summary>
	private string CurrentString { get; set; }
	/// <summary>
	/// Statistics for the debug report. Hits are weighted draws, misses are random fallbacks when
	/// the window never matched, and fails are items whose character had no usable config and got a
	/// random one.
	/// </summary>
	private int NumHits { get; set; }
	private int NumMisses { get; set; }
	private List<string> MissStrings { get; set; }
	private int NumFails { get; set; }
	private int NumStringRandomizations { get; set; }
	private DateTime GenerationTimeStart { get; set; }
	/// <summary>
	/// Section that placed the previous item. A different section forces a new random window,
	/// because the old window came from another input string.
	/// </summary>
	private AbstractLevelSectionDefinition LastPlacedItemSection { get; set; }

	/// <summary>
	/// Lets every Eddington section prepare itself with the item prefabs and the default dictionary
	/// before generation; other section types are logged and skipped.
	/// </summary>
	protected override void OnInitialize()
	{
		foreach (AbstractLevelSectionDefinition abstractSectionDefinition in LevelSectionDefinitions)
		{
			LevelSectionDefinitionEddington sectionDefinition = abstractSectionDefinition as LevelSectionDefinitionEddington;
			if (sectionDefinition != null)
            {
				sectionDefinition.CreateItemToCharacterDictionary(ItemPrefabs, EddingtonDefaultDictionary);
			}
            else
            {
                log.Error(Logger.User.Fendario, "sectionDefinition == null");
            }
		}
	}

	/// <summary>
	/// Resets the window, counters, miss list and timer, so each generation run starts from a fresh
	/// random seed and reports only its own statistics.
	/// </summary>
	protected override void OnGenerateStart()
	{
		log.InfoJG("OnGenerateStart()");

		CurrentString = string.Empty;

		NumHits = 0;
		NumMisses = 0;
		NumStringRandomizations = 0;
		MissStrings = new List<string>();

		LastPlacedItemSection = null;
		NumFails = 0;
		GenerationTimeStart = System.DateTime.Now;
	}

	protected override GeneratedItemDescription GenerateNextItem(AbstractLevelSectionDefinition abstractSectionDefinition)
	{
		var sectionDefinition = abstractSectionDefinition as LevelSectionDefinitionEddington;
        if (sectionDefinition == null)
        {
            log.Error(Logger.User.Fendario, "sectionDefinition == null");
            return null;
        }

		string inputString = sectionDefinition.eddingtonInputString;
		int order = sectionDefinition.order;

		// Every character starts at zero, so the indexer in the loop below requires each character
		// of the input string to be one of AllCharacters.
		Probabilities = new Dictionary<string, int>();
        foreach (string character in sectionDefinition.AllCharacters)
        {
			Probabilities.Add(character, 0);
		}

		bool resetRandomString = false;
		if (string.IsNullOrEmpty(CurrentString)) resetRandomString = true;
		if (LastPlacedItemSection == null || LastPlacedItemSection != abstractSectionDefinition) resetRandomString = true;
		if (resetRandomString)
		{
			// Picks a random substring of length order. The int Range excludes its upper bound, so
			// with a 10-character input and order 3 the start is 0 to 6 and the window never runs
			// past the end.
			CurrentString = inputString.Substring(UnityEngine.Random.Range(0, inputString.Length - order), order);
			NumStringRandomizations++;
		}

		// Collect probabilites
		int index = sectionDefinition.eddingtonInputString.IndexOf(CurrentString);
		int numOccurrences = 0;
        while (index >= 0)
        {
			// The next index is near the end of our input string ==> No next character available. 
			// We cannot calculate the probability, or would need to wrap around
			int nextCharIndex = index + order;
			// An occurrence that ends the string has no follower. Because IndexOf only moves
			// forward, it is the last match, so breaking here drops no other occurrence.
			if (nextCharIndex < inputString.Length)
            {
				// This code is here to handle the no next character issue (starting to get ugliness through edge cases)
				char nextCharChar = inputString[index + order];
				string nextCharString = nextCharChar.ToString();

				Probabilities[nextCharString]++;

				// Searching again from index + 1 also finds overlapping matches: window 'aa' in
				// 'aaab' is found at 0 and at 1, counting 'a' and then 'b'.
				index = inputString.IndexOf(CurrentString, index + 1);

				numOccurrences++;
            }
            else
            {
				break;
            }
		}

		ItemConfigurationPoolMono itemConfigPool = sectionDefinition.itemConfigPool;
		var itemConfigs = new List<ItemConfiguration>(itemConfigPool.ItemConfigurations);
		ItemConfiguration chosenItemConfig = null;

		// Generate next character by using the probabilities
		string nextCharacter = null;
		// numOccurrences equals the sum of all counts, so a positive value guarantees the draw
		// below lands on a character; zero means the window was never followed by anything.
		if (numOccurrences > 0)
		{
			// The draw is in [1, numOccurrences], and the loop stops at the first running total of zero or
			// less, so each character is picked in proportion to its count.
			int randomIndex = UnityEngine.Random.Range(1, numOccurrences + 1);
			foreach (KeyValuePair<string, int> kv in Probabilities)
			{
				if (kv.Value == 0)
				{
					continue;
				}

				randomIndex -= kv.Value;
				if (randomIndex <= 0)
				{
					nextCharacter = kv.Key;
                    if (nextCharacter != null)
                    {
                        NumHits++;
                    }
                    else
                    {
                        log.Error(Logger.User.Fendario, "nextCharacter == null");
                    }
					break;
				}
			}
		}

		bool miss = false;
		string missString = string.Empty;
		if (nextCharacter == null)
		{
			// No Input string matched. IMPORTANT! Could do some fancy layout stuff here!        
			char randomChar = sectionDefinition.eddingtonInputString[UnityEngine.Random.Range(0, sectionDefinition.eddingtonInputString.Length)];
            nextCharacter = randomChar.ToString();
			NumMisses++;

			miss = true;
			missString = "Current String: '" + CurrentString + "'";
		}

		// Appending and trimming to the last order characters slides the window, so 'abc' plus 'd'
		// with order 3 becomes 'bcd'.
		CurrentString += nextCharacter;
		if (CurrentString.Length > order)
		{
			CurrentString = CurrentString.Remove(0, CurrentString.Length - order);
		}

		GeneratedItemDescription previousItem = GetLastGeneratedItem();
		// The character is mapped to a prefab, and the prefab's name is mapped to a config in the
		// section's pool; any missing link leaves chosenItemConfig null.
		PrefabCharacterPair pcp = sectionDefinition.ItemToCharacterDictionary.Find(item => item.character == nextCharacter);


        if (pcp != null)
        {
            if (pcp.prefab != null)
            {
			    string prefabName = pcp.prefab.name;
			    chosenItemConfig = itemConfigs.Find(item => item.prefabName == prefabName);
			    if (chosenItemConfig == null)
			    {
				    log.Error(Logger.User.Fendario,  "Couldn't find prefab for '" + prefabName + "'");
			    }
            }
            else
            {
                log.Error(Logger.User.Fendario, "pcp.prefab == null. nextCharacter = '" + nextCharacter + "', sectionName = " + sectionDefinition.SectionName);
            }
        }
        else
        {
            // There is no previous item at the start, and an empty space element has no object.
            log.Error(Logger.User.Fendario, "pcp == null. nextCharacter = '" + nextCharacter + "', sectionName = " + sectionDefinition.SectionName + ", previousItem.position = " + (previousItem != null ? previousItem.ItemSpawnPosition.ToString() : "none"));
        }

		// A broken mapping falls back to a uniformly random config from the pool and counts as a
		// fail, so an item is still placed.
		if (chosenItemConfig == null)
		{
			chosenItemConfig = itemConfigs[UnityEngine.Random.Range(0, itemConfigs.Count)];
			NumFails++;
		}



		debugCounter++;
		// The position follows on from the previous item even when this character came from a miss
		// or a fail.
		Vector3 itemPosition = GenerateItemPos(previousItem, chosenItemConfig);

		if (miss)
		{
			missString += ", itemPosition: " + itemPosition.ToString() + ", sectionName: " + sectionDefinition.SectionName + ", inputString: '" + inputString + "'\n";

			MissStrings.Add(missString);
		}

  	    GameObject gameObject = null;
		// Empty space elements get no GameObject but still return a description with a position,
		// so the next item is spaced from them.
		if (!chosenItemConfig.isEmptySpaceElement)
		{
			gameObject = InstantiateShapedItem(chosenItemConfig, itemPosition);
		}


		GeneratedItemDescription gi = new GeneratedItemDescription(gameObject, chosenItemConfig, itemPosition, nextCharacter);

		// Recorded only after placement, so the next call can tell whether the section changed.
		LastPlacedItemSection = abstractSectionDefinition;

		return gi;
	}

	protected override void OnGenerateStartEnded()
	{
		if (DraroviaGlobals.enableDebugOutput)
		{
			PrintGenerationDebugInfo(Logger.User.Fendario);
		}
	}

	/// <summary>
	/// Elapsed time is measured from OnGenerateStart. Misses are printed numbered, one per line,
	/// and only when there are any.
	/// </summary>
	protected override void PrintGenerationDebugInfo(Logger.User logUser)
	{
		TimeSpan timeSpan = DateTime.Now - GenerationTimeStart;
		log.Info(logUser, "Item Generation Time: " + timeSpan.TotalMilliseconds + " ms, Hits: " + NumHits + ", Misses: " + NumMisses + ", Fails: " + NumFails +
			", StringRandomiz.: " + NumStringRandomizations);

		StringBuilder sb = new StringBuilder();
		int counter = 0;
		foreach (string s in MissStrings)
		{
			counter++;
			sb.Append(counter.ToString() + "\t" + s);
		}
		if (MissStrings.Count > 0)
		{
			log.Info(logUser, "allMissStrings:\n" + sb.ToString());
		}
	}

	/// <summary>
	/// Each item sits one cellSizeX to the right of the previous item, or firstItemDistance to the
	/// right of the lemming start for the first item.
	/// </summary>
	private Vector3 GenerateItemPos(GeneratedItemDescription previousItem, ItemConfiguration currentItemConfig)
	{
        Vector3 itemPosition = Vector3.zero;

		if (previousItem != null)
        {
			itemPosition = (previousItem.ItemSpawnPosition + new Vector3(cellSizeX, 0, 0));
		}
        else
        {
			itemPosition = LemmingStartPos.position + new Vector3(firstItemDistance, 0, 0);
		}

        // For now we generate on a unity grid. Proto-typing a simple solution first. Might want to provide exact offset
        // Strangely roundToInt does not give us the desired rounding.
        float posX = itemPosition.x;
        // Snaps x to the nearest multiple of cellSizeX: with a cell size of 4, x = 9.5 gives 9.5 /
        // 4 = 2.375, which rounds to 2, so x becomes 8.
        posX = Mathf.RoundToInt(posX / cellSizeX) * cellSizeX;
        itemPosition = itemPosition.NewSetX(posX);

        float ypos = LevelController.TerrainQuery.GetHeight(itemPosition.x, itemPosition.z);
		// The height is the terrain height at x and z, plus a random distance between the config's
		// min and max distance to ground.
		float distance = Mathf.Lerp(currentItemConfig.minDistanceToGround, currentItemConfig.maxDistanceToGround, UnityEngine.Random.Range(0f, 1f));
		itemPosition.y = ypos + distance;

		return itemPosition;
	}
}
