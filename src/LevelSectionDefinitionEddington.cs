using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Level section driven by a text string: each character of eddingtonInputString maps to an item
/// prefab through ItemToCharacterDictionary.
/// </summary>
[Serializable]
public class LevelSectionDefinitionEddington : AbstractLevelSectionDefinition
{
	protected static readonly Logger log = new Logger(typeof(LevelSectionDefinitionEddington));

	public string eddingtonInputString {
		get { return levelSectionDefinitionEddingtonParams.eddingtonInputString; }
		set { levelSectionDefinitionEddingtonParams.eddingtonInputString = value; }
	}
	public int order { get { return levelSectionDefinitionEddingtonParams.order; } }
	public string characterItemDictionaryJson { get { return levelSectionDefinitionEddingtonParams.characterItemDictionaryJson; } }
	public LevelSectionDefinitionEddingtonParams levelSectionDefinitionEddingtonParams;


	// Reimplementation of abstract section name property
	public override string SectionName {
		get {
			if (levelSectionDefinitionEddingtonParams != null)
			{
				return levelSectionDefinitionEddingtonParams.name;
			}
			return string.Empty;
		}	
	}
	
	
	public List<PrefabCharacterPair> ItemToCharacterDictionary { get; private set; }
	public List<string> AllCharacters { get; private set; }
	
	
	// Store editor prefab states here.
	[HideInInspector] public bool isFoldedOutInInspector;
	[HideInInspector] public bool isSelectedInInspector;


	public LevelSectionDefinitionEddington()
	{ }
	/// <summary>
	/// Copy constructor that shares, not clones, the params component and item pool of the
	/// original, so edits through either copy affect both.
	/// </summary>
	public LevelSectionDefinitionEddington(LevelSectionDefinitionEddington original)
	{
		itemConfigPool = original.itemConfigPool;
		levelSectionDefinitionEddingtonParams = original.levelSectionDefinitionEddingtonParams;
	}
	
	
	/// <summary>
	/// Builds the character-to-prefab map from characterItemDictionaryJson, or from the default
	/// dictionary when the Json is empty, then strips characters without a mapping from
	/// eddingtonInputString.
	/// </summary>
	public void CreateItemToCharacterDictionary (List<GameObject> allItemPrefabs, ItemToTextDictionary eddingtonDefaultDictionary)
	{
		if (allItemPrefabs == null)
		{
			log.Error (Logger.User.Fendario, "allItemPrefabs == null");
			return;
		}
		
		
		// Rebuilt on every call, so calling twice does not duplicate entries.
		ItemToCharacterDictionary = new List<PrefabCharacterPair>();
		
		if (!string.IsNullOrEmpty (characterItemDictionaryJson))
		{
			Hashtable eddingtonHashtable = MiniJSON.jsonDecode (characterItemDictionaryJson) as Hashtable;
		
			if (eddingtonHashtable != null)
			{
				foreach (DictionaryEntry pair in eddingtonHashtable)
				{
					string key = pair.Key as string;
					string itemName = pair.Value as string;
					// A name with no matching prefab still adds a pair, with a null prefab.
					GameObject item = allItemPrefabs.Find (prefab => prefab.name == itemName);
					ItemToCharacterDictionary.Add (new PrefabCharacterPair (item, key));
				}
			}
			else
			{
				log.Error (Logger.User.Fendario, "characterItemDictionaryJson is not in correct Json format and cannot be parsed. characterItemDictionaryJson: " + characterItemDictionaryJson);
			}
		}
		else
		{
			// ... no Json? Take default dictionary then.
			foreach (PrefabCharacterPair pair in eddingtonDefaultDictionary.prefabToCharacterMap)
			{
				string key = pair.character;
				GameObject item = pair.prefab;
				ItemToCharacterDictionary.Add (new PrefabCharacterPair (item, key));
			}
		}

		
		// Collected first and removed after the loop, because replacing inside the loop would
		// shift the indices c walks over.
		List<string> invalidCharactersInInputString = new List<string>();
		AllCharacters = new List<string>();

		for (int c = 0; c < eddingtonInputString.Length; c++)
		{
			var character = eddingtonInputString[c].ToString();

			// AllCharacters keeps each valid character once, in order of first appearance.
			if (AllCharacters.Contains (character) == false)
			{
				if (ItemToCharacterDictionary.Exists(item => item.character == character))
				{
					AllCharacters.Add (character);
				}
				else
				{
					invalidCharactersInInputString.Add (character);

					var charInt = eddingtonInputString[c];
					bool isCarriageReturnAtTheEnd = false;

					// Only a trailing carriage return skips the error log; it is still recorded as
					// invalid and removed below.
					if (charInt == 13 && c == eddingtonInputString.Length - 1) // 13 is "Carriage Return". DOS & UNIX store line end characters differently, meaning a single newline in DOS may consists of "Linefeed" + "Carriage Return" or simply "Linefeed". Wenn the last character is "Carriage Return", we can safely ignore it. This should circumvent DOS-UNIX-related problems and make this error go away.
					{
						isCarriageReturnAtTheEnd = true;
					}


					if (!isCarriageReturnAtTheEnd)
					{
						// Debug error message for character that's in input string but not in dictionary
						log.Error (Logger.User.Fendario, "Eddington Input String for section '" + SectionName + "' contains a character that is not in the dictionary. Character: '" + character + "' (keycode: " + (int)eddingtonInputString[c] + ", position of character: " + c + "). Not adding character.");
					}
				}
			}
		}
		
		
		// Remove invalid characters in input string.
		foreach (var invalidCharacter in invalidCharactersInInputString)
		{
			// Remove character
			eddingtonInputString = eddingtonInputString.Replace (invalidCharacter, string.Empty);
			
			// Log
			log.Warn (Logger.User.Fendario, SectionName + " - Removing invalid character '" + invalidCharacter + "' (keycode: " + (int)invalidCharacter[0] + ") from input string.");
		}
	}
}
