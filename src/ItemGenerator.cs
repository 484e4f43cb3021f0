/*
 * Wraps an item generation strategy object as a scene component. Awake logs and drops null entries
 * from the prefab lists. Start then creates the strategy from the section definitions and the
 * item-to-text dictionary, and initializes it with the prefabs and look-ahead distance.
 * GenerateItemsStart and GenerateItemsStop toggle a flag that guards against repeated starts, and
 * run or halt the strategy's generation coroutine on this component. Most other public calls
 * forward to the strategy and do nothing while it has not been created yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemGenerator : MonoBehaviour
{	
	public delegate void GenerateItemsDelegate();
	public event GenerateItemsDelegate OnGenerateItems;
	
	protected static readonly Logger log = new Logger(typeof(ItemGenerator));
	
	public List<GameObject> itemPrefabs;
	public List<GameObject> shapePrefabs;
	public GameObject coinPrefab;
	
	public List<LevelSectionDefinitionGeneric> levelSectionDefinitionGeneric;
	public List<LevelSectionDefinitionEddington> levelSectionDefinitionEddington;
	
	[HideInInspector] public bool isEddingtonDefinitionFoldedOut;
	
	public float generateAheadDistance = 24.0f;
	
	public ItemToTextDictionary itemToTextDictionary;
	
	public AbstractItemGenerationMethod ItemGenerationMethod { get; private set; }
	
	public List<GeneratedItemDescription> AllGeneratedItems {
		get {
			return ItemGenerationMethod.AllGeneratedItems;
		}
	}
	
	public List<GameObject> AllCoinCrateCoins {
		get {
			return ItemGenerationMethod.AllCoinCrateCoins;
		}
	}
	
	private bool GenerateItemsActive { get; set; }

	public void Awake()
	{	
		// This only logs an error; the value is not clamped and is still passed to the strategy in
		// Start.
		if (generateAheadDistance > 40.0f) {
			log.Error(Logger.User.Welvetro, "For release builds, generateAheadDistance must be 40 or lower");
		}
		
		GenerateItemsActive = false;
		ItemGenerationMethod = null;
		
		if (itemPrefabs.Exists(item => item == null)) {
			log.Error(Logger.User.Fendario, "itemPrefabs contains a null gameobject.");
		}
		
		if (shapePrefabs.Exists(item => item == null)) {
			log.Error(Logger.User.Fendario, "shapePrefabs contains a null gameobject.");
		}
		
		// Nulls are removed after the checks above, so the errors are still reported, and the
		// strategy never receives null prefabs.
		itemPrefabs.RemoveAll(item => item == null);
		shapePrefabs.RemoveAll(item => item == null);
	}
	
	public void Start()
	{		
		ItemGenerationMethod = new AutoEddingtonItemGenerationMethod(levelSectionDefinitionEddington, itemToTextDictionary);
		ItemGenerationMethod.Initialize(itemPrefabs, shapePrefabs, coinPrefab, generateAheadDistance);
	}
	
	public void GenerateItemsStart()
	{
		// A second start without a stop logs an error and does not launch a second generation
		// coroutine.
		if (GenerateItemsActive) {
			log.Error(Logger.User.Fendario, "GenerateItemsStart() called repeatedly without calling Stop(). Make sure Stop is always called after Start at some point. Not starting new item generation now.");
		}
		else {
			GenerateItemsActive = true;
		
			// Debug: Because GameController puts itselt onto DontDestroyOnLoad, there can be only one GameController instance.
			if (GameController.Instance != null) {
		
				// The event fires before the coroutine starts, so subscribers run before any items
				// are generated.
				if (OnGenerateItems != null) {
					OnGenerateItems();
				}
				
				GenerateStartInternal();
			}
		}
	}
	
	private void GenerateStartInternal()
	{
		// This requires Start to have run first; otherwise ItemGenerationMethod is still null from
		// Awake and this call throws.
		StartCoroutine(ItemGenerationMethod.GenerateStart());
	}
	
	public void GenerateItemsStop()
	{
		if (!GenerateItemsActive) {
			log.Warn(Logger.User.Fendario, "GenerateItemsStop() called repeatedly without calling GenerateItemsStart(). Make sure Stop is always called after Start at some point.");
		}
		
		// The flag is cleared and coroutines are stopped even when generation was not active; the
		// call above only warns.
		GenerateItemsActive = false;
		// This stops every coroutine running on this component, not just the generation coroutine.
		StopAllCoroutines();
	}
	
	public void GenerateCoinCrateCoins(int numCoins, Vector3 cratePos) {
		
		if (ItemGenerationMethod != null) {
			ItemGenerationMethod.GenerateCoinCrateCoins(numCoins, cratePos);
		}
	}
	
	public void RemoveCoinCrateCoin(GameObject coinGO) {
		
		if (ItemGenerationMethod != null) {
			ItemGenerationMethod.RemoveCoinCrateCoin(coinGO);
		}
	}
	
	public void RemoveGeneratedItem(GeneratedItemDescription item) {
		
		if (ItemGenerationMethod != null) {
			ItemGenerationMethod.RemoveGeneratedItem(item);
		}
	}
	
	public void RemoveAllGeneratedItems() {
		
		if (ItemGenerationMethod != null) {
			ItemGenerationMethod.RemoveGeneratedItems();
		}
	}
	
	/// <summary>
	/// Finds the first generated item whose spawn x lies within 2 units of posX. It then returns
	/// the first character of that item and of up to numItems-1 items before it in the list, in
	/// list order. For example, with a match at index 3 and numItems 10, it returns the characters
	/// of items 0, 1, 2 and 3. If nothing matches, it returns an empty string.
	/// </summary>
	public string GetItemStringFromPositionBack(float posX, int numItems = 10) {
		
		List<GeneratedItemDescription> allGeneratedItems = ItemGenerationMethod.AllGeneratedItems;
		
		int startIndex = -1;
		float dist = 2.0f;
		
		// find first item near given pos.
		for (int i=0; i < allGeneratedItems.Count; i++) {
			
			GeneratedItemDescription generatedItem = allGeneratedItems[i];
			if (generatedItem.ItemSpawnPosition.x >= posX - dist && generatedItem.ItemSpawnPosition.x <= posX + dist) {
				startIndex = i;
				break;
			}
		}
		
		// This is the count of items at and before the match, capped at numItems; when there is no
		// match it is 0, so the array is empty.
		int numBackItems = startIndex + 1;
		if (numBackItems > numItems) {
			numBackItems = numItems;
		}
		char[] chars = new char[numBackItems];
		
		if (startIndex >= 0) {
			for (int i=0; i < numBackItems; i++) {
				
				int itemIndex = startIndex - i;
				
				if (itemIndex >= 0 && itemIndex < allGeneratedItems.Count) {
					GeneratedItemDescription generatedItem = allGeneratedItems[itemIndex];
					
					// Filling from the end of the array backwards puts the matched item last and
					// earlier items before it.
					chars[numBackItems - 1 - i] = generatedItem.EddingtonCharacter[0];
				}
				else {
					log.Warn(Logger.User.Fendario, "itemIndex out of range. There are probably not enough items in the list of generated items for the given numItems backward search count.");
					break;
				}
			}
		}
		
		return new String(chars);
	}
	
	public string GetSectionNameAtPos(float posX) {
		return ItemGenerationMethod.GetSectionName(posX);
	}
	
	
	[Obsolete]
	private void DebugPrintItemToTextDictionary(Logger.User logUser)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder("\n");
		foreach (PrefabCharacterPair pair in itemToTextDictionary.prefabToCharacterMap) {
			
			sb.Append("'" + pair.character + "': " + pair.prefab.name + "\n");
		}
		
		log.Info(logUser, sb.ToString());
	}
}
