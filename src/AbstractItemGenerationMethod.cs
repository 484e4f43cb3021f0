/*
 * Generates level items ahead of the player character in a coroutine, choosing the level section
 * for each item from how far the previous item lies past the launch anchor. Initialize must run
 * first: it stores the prefab lists and settings, lays the section definitions end to end and
 * strips excluded item configurations. GenerateStart then builds the name-keyed prefab lookups and
 * repeatedly asks the subclass's GenerateNextItem for an item, pausing while the character is too
 * far behind it. Instantiation helpers spread an item over a shape, take poolable prefabs from the
 * item pool and parent everything under per-name containers. The removal methods hand poolable
 * parts back to the pool and destroy the rest, including coins scattered from coin crates.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Subclasses fill LevelSectionDefinitions before Initialize and implement GenerateNextItem.
/// AllGeneratedItems is the shared record: the coroutine appends to it, subclasses read its tail
/// through GetLastGeneratedItems, and the removal methods empty it.
/// </summary>
public abstract class AbstractItemGenerationMethod
{
    protected static readonly Logger log = new Logger(typeof(AbstractItemGenerationMethod));

    /// <summary>
    /// Filled lazily by FillItemAndShapePrefabsDictionary when GenerateStart finds either
    /// dictionary empty.
    /// </summary>
    private Dictionary<string, GameObject> itemPrefabsByName = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> shapePrefabsByName = new Dictionary<string, GameObject>();

    /// <summary>
    /// GenerateStart adds one cell to the last item's distance when choosing the next section, so
    /// an item ending right at a section boundary moves generation on into the following section.
    /// </summary>
    public const float cellSizeX = 4f;
    protected const float firstItemDistance = 10f;

    /// <summary>
    /// A failure does not yield, so generation is aborted after this many failures in a row rather
    /// than spinning.
    /// </summary>
    private const int maxConsecutiveGenerateFailures = 100;
    /// <summary>
    /// Shape used when a configuration lists no shapes. If no shape prefab has this name, the
    /// lookup yields null and the item is placed as a single object.
    /// </summary>
    protected const string identityShapePrefabName = "generation_shape_identity";
    /// <summary>
    /// With debug output on, PrintGenerationDebugInfo runs before the counter increments, so it
    /// fires at the 1st, 51st, 101st generated item and so on.
    /// </summary>
    private const int numItemsTilPrintDebugInfo = 50;

    /// <summary>
    /// Coins from GenerateCoinCrateCoins are tracked apart from AllGeneratedItems, so
    /// RemoveGeneratedItems can clear them as well.
    /// </summary>
    private List<GameObject> allCoinCrateCoins = new List<GameObject>();
    
    private LevelController levelController;

    public AbstractItemGenerationMethod()
    {
        AllGeneratedItems = new List<GeneratedItemDescription>();
    }
    
    /// <summary>
    /// World-x distance that generation may run ahead of the character before the coroutine waits.
    /// </summary>
    private float GenerateAheadDistance { get; set; }
    protected List<GameObject> ItemPrefabs { get; private set; }
    protected List<GameObject> ShapePrefabs { get; private set; }
    /// <summary>
    /// The list order is the order the sections are laid along the level in Initialize.
    /// </summary>
    protected List<AbstractLevelSectionDefinition> LevelSectionDefinitions { get; set; }
    /// <summary>
    /// Launch anchor. Section distances are measured from its x, and InstantiateItem places every
    /// item at its z.
    /// </summary>
    protected Transform LemmingStartPos { get; private set; }

    public List<GeneratedItemDescription> AllGeneratedItems { get; private set; }

    protected Dictionary<string, GameObject> ItemPrefabsByName
    {
        get
        {
            return itemPrefabsByName;
        }

        set
        {
            itemPrefabsByName = value;
        }
    }

    protected Dictionary<string, GameObject> ShapePrefabsByName
    {
        get
        {
            return shapePrefabsByName;
        }

        set
        {
            shapePrefabsByName = value;
        }
    }

    private GameObject CoinPrefab { get; set; }

    public List<GameObject> AllCoinCrateCoins
    {
        get
        {
            return allCoinCrateCoins;
        }

        private set
        {
            allCoinCrateCoins = value;
        }
    }

    /// <summary>
    /// Cached on first success. While GameController.Instance is null it stays null and is retried
    /// on every access.
    /// </summary>
    protected LevelController LevelController 
    {
        get
        {
            if (this.levelController == null && GameController.Instance != null)
            {
                this.levelController = GameController.Instance.LevelController;
            }
            return this.levelController;
        }
    }

    /// <summary>
    /// Returns at once when GameController.Instance is null, leaving the prefab lists, coin prefab
    /// and start position unset. It writes distanceStart, distanceEnd and the item pools of the
    /// section definitions in place.
    /// </summary>
    public void Initialize(List<GameObject> itemPrefabs, List<GameObject> shapePrefabs, GameObject coinPrefab, float generateAheadDistance)
    {
        if (GameController.Instance == null)
        {
            return;
        }

        this.GenerateAheadDistance = generateAheadDistance;
        this.ItemPrefabs = itemPrefabs;
        this.ShapePrefabs = shapePrefabs;
        this.CoinPrefab = coinPrefab;
        LevelStateLaunchController levelStateLaunchController = this.LevelController.LevelFsmSystem.GetStateController("LevelStateLaunch") as LevelStateLaunchController;
        this.LemmingStartPos = levelStateLaunchController.launchAnchorPoint;

        // Example: sectionDistance values 100, 50 and 200 give the ranges [0,100], [100,150] and
        // [150,350]. A shared boundary such as 100 lies in both ranges, and GetSectionDefinition
        // takes the earlier section because Find returns the first match.
        float prevDistanceEnd = 0f;
        foreach (var sectionDefinition in this.LevelSectionDefinitions)
        {
            sectionDefinition.distanceStart = prevDistanceEnd;
            sectionDefinition.distanceEnd = sectionDefinition.distanceStart + sectionDefinition.sectionDistance;
            prevDistanceEnd = sectionDefinition.distanceEnd;
        }

        // Replaces each pool's list with a filtered copy, so excluded configurations are gone for
        // generation and for the prefab-name check in FillItemAndShapePrefabsDictionary alike.
        foreach (var sectionDefinition in this.LevelSectionDefinitions)
        {
            List<ItemConfiguration> includableItemConfigurations = new List<ItemConfiguration>();
            foreach (var itemConfiguration in sectionDefinition.itemConfigPool.ItemConfigurations)
            {
                if (!itemConfiguration.exclude)
                {
                    includableItemConfigurations.Add(itemConfiguration);
                }
            }

            sectionDefinition.itemConfigPool.ItemConfigurations = includableItemConfigurations;
        }

        // Runs last, so overrides see the final section ranges and filtered pools.
        this.OnInitialize();
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnGenerateStart()
    {
    }

    protected virtual void OnGenerateStartEnded()
    {
    }

    protected virtual void PrintGenerationDebugInfo( Logger.User logUser)
    {
    }

    /// <summary>
    /// Coroutine meant for StartCoroutine. It yields only while waiting for the character, so
    /// failures and items that are already within reach are processed within a single frame. Each
    /// start replaces AllGeneratedItems with a new list without removing the objects the old list
    /// referred to.
    /// </summary>
    public IEnumerator GenerateStart()
    {
        // prevent generation in main menu scene
        if (GameController.Instance != null)
        {
            // Read once; the wait loop below reads this character's position for the whole run.
            LemmingBaseBehavior gameCharacter = GameController.Instance.LevelController.GameCharacter;
            if (this.ItemPrefabsByName.Count == 0 || this.ShapePrefabsByName.Count == 0)
            {
                this.FillItemAndShapePrefabsDictionary();
            }
            this.OnGenerateStart();
            
            AllGeneratedItems = new List<GeneratedItemDescription>();

            GeneratedItemDescription lastGeneratedItem = null;
            int numConsecutiveGenerateFailures = 0;
            int itemsGeneratedCounter = 0;
            // Left only through the breaks: too many consecutive failures, or no section
            // definitions at all.
            while (true)
            {
                if (numConsecutiveGenerateFailures >= maxConsecutiveGenerateFailures)
                {
                    log.Error(Logger.User.Fendario, "ItemGeneration has failed " + numConsecutiveGenerateFailures + " times in a row. Aborting generation.");
                    break;
                }

                AbstractLevelSectionDefinition currentSectionDefinition = this.GetSectionDefinition(0f);
                if (lastGeneratedItem != null)
                {
                    // Example: with the anchor at x=0 and the last item at x=298, the lookup
                    // distance is 302, so generation moves on if the current section ends at 300.
                    currentSectionDefinition = this.GetSectionDefinition(lastGeneratedItem.ItemSpawnPosition.x - this.LemmingStartPos.position.x + cellSizeX);
                }
                else
                {
                    currentSectionDefinition = this.GetSectionDefinition(0f);
                }
                // GetSectionDefinition falls back to the last section, so null reaches this point
                // when the list is empty, and generation stops.
                if (currentSectionDefinition == null)
                {
                    if (this.LevelSectionDefinitions.Count > 0)
                    {
                        log.Error(Logger.User.Fendario, "Failed to pick a proper section definition. Using first possible definition as final fallback.");
                        currentSectionDefinition = this.LevelSectionDefinitions[0];
                    }
                    else
                    {
                        log.Error(Logger.User.Fendario, "No section definition found. You should define at least a single section! Not placing any items.");
                        break;
                    }
                }

                if (currentSectionDefinition == null)
                {
                    log.Error(Logger.User.Fendario, "currentSectionDefinition == null. Continuing loop without generating item.");
                    numConsecutiveGenerateFailures++;
                    continue;
                }
                // An empty pool counts as a failure without yielding. After 100 such failures in a
                // row the coroutine ends in the same frame.
                if (currentSectionDefinition.itemConfigPool.ItemConfigurations.Count == 0)
                {
                    log.Error(Logger.User.Fendario, "currentSectionDefinition.itemConfigPool.ItemConfigurations.Count == 0. Continuing loop without generating item.");
                    numConsecutiveGenerateFailures++;
                    continue;
                }

                // A null result counts as a failure. It also becomes lastGeneratedItem below, so
                // the next lookup starts again from distance 0.
                GeneratedItemDescription generatedItem = this.GenerateNextItem(currentSectionDefinition);
                if (generatedItem != null)
                {
                    // turn on interpolation for all created rigidbodies
                    // should be handled when creating the prefabs, but seems to get lost when Instantiating
                    if (generatedItem.GameObject != null)
                    {
                        // The true argument includes inactive children.
                        Rigidbody[] rigidbodies = generatedItem.GameObject.GetComponentsInChildren<Rigidbody>(true);
                        foreach (Rigidbody rigidbody in rigidbodies)
                        {
                            rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                        }
                    }

                    numConsecutiveGenerateFailures = 0;
                    AllGeneratedItems.Add(generatedItem);
                    if (DraroviaGlobals.enableDebugOutput && (itemsGeneratedCounter % numItemsTilPrintDebugInfo == 0))
                    {
                        this.PrintGenerationDebugInfo(Logger.User.Fendario);
                    }
                    itemsGeneratedCounter++;

                    // Example: with GenerateAheadDistance 60 and an item at x=500, the coroutine
                    // checks every 0.1 s until the character reaches x=440. Generation therefore
                    // stays about that far ahead of the character.
                    while (gameCharacter.transform.position.x < generatedItem.ItemSpawnPosition.x - this.GenerateAheadDistance)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                else
                {
                    numConsecutiveGenerateFailures++;
                }
                lastGeneratedItem = generatedItem;
            }
            // Runs only after the loop breaks. It does not run if the coroutine is stopped from
            // outside.
            this.OnGenerateStartEnded();
        }
        yield return null;
    }

    /// <summary>
    /// Return null to signal a failed attempt. The ItemSpawnPosition.x of the returned description
    /// drives the next section choice and the wait loop.
    /// </summary>
    protected abstract GeneratedItemDescription GenerateNextItem(AbstractLevelSectionDefinition levelSectionDefinition);

    /// <summary>
    /// For each item, every poolable component under the root, inactive ones included, is handed to
    /// the pool before the root is destroyed. The coin-crate coins are cleared afterwards.
    /// </summary>
    public void RemoveGeneratedItems()
    {
        if (AllGeneratedItems.Count > 0)
        {
            ItemPoolManager itemPoolManager = GameController.Instance.LevelController.ItemPoolManager;
            foreach (GeneratedItemDescription generatedItem in AllGeneratedItems)
            {
                if(generatedItem.GameObject != null)
                {
                    AbstractPoolableItem[] poolableItems = generatedItem.GameObject.GetComponentsInChildren<AbstractPoolableItem>(true);
                    foreach (AbstractPoolableItem poolableItem in poolableItems)
                    {
                        itemPoolManager.MoveItemToPool(poolableItem.gameObject);
                    }

                    GameObject.Destroy(generatedItem.GameObject);
                }
            }
            AllGeneratedItems.Clear();
        }

        // Note: because of 'removal in iteration problem', copy list to remove from
        List<GameObject> removeFromAllCoinCrateCoins = new List<GameObject>(this.AllCoinCrateCoins);
        foreach (GameObject item in removeFromAllCoinCrateCoins)
        {
            RemoveCoinCrateCoin(item);
        }
        this.AllCoinCrateCoins.Clear();
        if (this.AllCoinCrateCoins.Count != 0)
        {
            log.Error(Logger.User.Fendario, "AllCoinCrateCoins.Count != 0. This should not happen. Ideally the above RemoveCoinCrateCoin should have removed all existing coins from the list, and the list should've become 0. Investigate further for the cause.");
        }
    }

    /// <summary>
    /// The description is removed from AllGeneratedItems even when its GameObject is already gone.
    /// </summary>
    public void RemoveGeneratedItem(GeneratedItemDescription item)
    {
        if (item.GameObject != null)
        {
            ItemPoolManager itemPoolManager = GameController.Instance.LevelController.ItemPoolManager;

            AbstractPoolableItem[] poolableItems = item.GameObject.GetComponentsInChildren<AbstractPoolableItem>(true);
            foreach (AbstractPoolableItem poolableItem in poolableItems)
            {
                itemPoolManager.MoveItemToPool(poolableItem.gameObject);
            }

            GameObject.Destroy(item.GameObject);
        }

        AllGeneratedItems.Remove(item);
    }

    /// <summary>
    /// Returns a new list in generation order, oldest first. An n larger than the count returns
    /// every item, and n = 0 returns an empty list.
    /// </summary>
    protected List<GeneratedItemDescription> GetLastGeneratedItems(int n)
    {
        List<GeneratedItemDescription> lastGeneratedItems = new List<GeneratedItemDescription>();
        if (n <= AllGeneratedItems.Count)
        {
            lastGeneratedItems.AddRange(AllGeneratedItems.GetRange(AllGeneratedItems.Count - n, n));
        }
        else
        {
            lastGeneratedItems.AddRange(AllGeneratedItems);
        }
        return lastGeneratedItems;
    }

    /// <summary>
    /// Null when nothing has been generated since the last GenerateStart.
    /// </summary>
    protected GeneratedItemDescription GetLastGeneratedItem() 
    {
        List<GeneratedItemDescription> lastGeneratedItems = this.GetLastGeneratedItems(1);
        if (lastGeneratedItems.Count > 0)
        {
            return lastGeneratedItems[0];
        }
        return null;
    }
    
    /// <summary>
    /// Returns the first section whose inclusive range contains the distance, skipping zero-length
    /// sections. A distance outside every range falls back to the last section, so the final
    /// section repeats for as long as generation runs. Null only when the list is empty. Example:
    /// with ranges [0,100] and [100,150], a distance of 170 returns the second section.
    /// </summary>
    private AbstractLevelSectionDefinition GetSectionDefinition(float distance)
    {
        AbstractLevelSectionDefinition returnDefinition = LevelSectionDefinitions.Find(delegate(AbstractLevelSectionDefinition item)
        {
            return (item.distanceStart <= distance && distance <= item.distanceEnd) && !Mathf.Approximately(item.sectionDistance, 0f);
        });

        if(returnDefinition == null && this.LevelSectionDefinitions.Count > 0)
        {
            returnDefinition = this.LevelSectionDefinitions[this.LevelSectionDefinitions.Count - 1];
        }
        return returnDefinition;
    }

    /// <summary>
    /// posX is used as the distance as it stands, not offset by the launch anchor.
    /// </summary>
    public string GetSectionName(float posX)
    {
        AbstractLevelSectionDefinition sectionDefinition = GetSectionDefinition(posX);
        if (sectionDefinition != null)
        {
            return sectionDefinition.SectionName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so each listed shape is equally
    /// likely. A missing item prefab reaches the overload as null, which logs an error and returns
    /// null.
    /// </summary>
    protected GameObject InstantiateShapedItem(ItemConfiguration itemConfiguration, Vector3 centerPosition)
    {
        GameObject itemPrefab = null;
        if (this.ItemPrefabsByName.ContainsKey(itemConfiguration.prefabName))
        {
            itemPrefab = this.ItemPrefabsByName[itemConfiguration.prefabName];
        }

        string shapePrefabName = identityShapePrefabName;
        if (itemConfiguration.shapesNames != null && itemConfiguration.shapesNames.Length > 0)
        {
            shapePrefabName = itemConfiguration.shapesNames[UnityEngine.Random.Range(0, itemConfiguration.shapesNames.Length)];
        }

        GameObject shapePrefab = null;
        if (this.ShapePrefabsByName.ContainsKey(shapePrefabName))
        {
            shapePrefab = this.ShapePrefabsByName[shapePrefabName];
        }
        
        return InstantiateShapedItem(itemPrefab, shapePrefab, itemConfiguration.prefabName, centerPosition, itemConfiguration.alignRotationToGround, itemConfiguration.limitMaxYToScreen);
    }

    /// <summary>
    /// Places one copy of the item per direct child of the shape, offset by that child's
    /// localPosition only, under a new container at centerPosition. Returns the container, or the
    /// item itself when there is no shape.
    /// </summary>
    public GameObject InstantiateShapedItem(GameObject prefab, GameObject shapePrefab, string generatedParentName, Vector3 centerPosition, bool alignRotationToGround, bool limitMaxYToScreen)
    {
        if (prefab == null)
        {
            log.Error(Logger.User.Fendario, "prefab == null. Failed to instantiate shaped prefab (generatedParentName = '" + generatedParentName + "').");
            return null;
        }

        Transform itemParent = GetItemParent(generatedParentName);
        GameObject itemParentGO = null;
        // Tracks the highest item y for the screen clamp below.
        float maxHeight = float.MinValue;
        string itemParentGOName = "cached_shape";
        if (shapePrefab != null)
        {
            itemParentGOName = shapePrefab.name;
        }

        if (shapePrefab != null)
        {
            itemParentGO = new GameObject(itemParentGOName);
            itemParentGO.transform.parent = itemParent;
            itemParentGO.transform.position = centerPosition;

            // Only direct children are visited; a shape with no children yields an empty
            // container.
            foreach (Transform shapePart in shapePrefab.transform)
            {
                Vector3 itemPos = centerPosition + shapePart.localPosition;

                this.InstantiateItem(prefab, itemParentGO.transform, itemPos, alignRotationToGround);

                if (itemPos.y > maxHeight)
                {
                    maxHeight = itemPos.y;
                }
            }
        }
        else
        {
            // if there's no shape to worry about, the item parent and the actual item's root GO can be the same
            // do this for performance reasons

            Vector3 itemPos = centerPosition;

            // A pooled object reused here is renamed as well.
            itemParentGO = this.InstantiateItem(prefab, null, itemPos, alignRotationToGround);
            itemParentGO.name = itemParentGOName;
            // Puts the object back at centerPosition, including its z, replacing the depth that
            // InstantiateItem applied.
            itemParentGO.transform.position = centerPosition;
            itemParentGO.transform.parent = itemParent;

            if (itemPos.y > maxHeight)
            {
                maxHeight = itemPos.y;
            }
        }

        if (limitMaxYToScreen)
        {
            // Example: if this limit works out to 22 and the highest item sits at y=25, the whole
            // group moves down by 3. Every item keeps its offset from the others.
            float maxY = LemmingBaseBehavior.maxLemmingPositionY + LemmingBaseBehavior.maxLemmingPositionYBufferZone * 0.5f;
            if (maxHeight > maxY)
            {
                // shift item down, so it aligns with screen
                itemParentGO.transform.position = itemParentGO.transform.position.NewSetY(itemParentGO.transform.position.y - (maxHeight - maxY));
            }
        }

        return itemParentGO;
    }

    protected GameObject InstantiateItem(GameObject itemPrefab, Transform itemParent, Vector3 pos, bool alignRotationToGround)
    {
        // Every item is placed at the launch anchor's depth, in the character's plane.
        pos = new Vector3(pos.x, pos.y, this.LemmingStartPos.transform.position.z);
        GameObject item = null;
        if (itemPrefab != null)
        {
            AbstractPoolableItem poolableItem = itemPrefab.GetComponent<AbstractPoolableItem>();
            if (poolableItem != null)
            {
                // The pool is asked only for prefabs whose root carries AbstractPoolableItem. A
                // null from the pool falls through to Instantiate.
                item = this.LevelController.ItemPoolManager.ActivateItemFromPool(itemPrefab, pos, Quaternion.identity);
            }

            if (item == null)
            {
                item = GameObject.Instantiate(itemPrefab, pos, Quaternion.identity) as GameObject;
            }

            // parent for cleanup
            if (itemParent != null)
            {
                item.transform.parent = itemParent;
            }
        }
        else
        {
            log.Error(Logger.User.Fendario, "itemPrefab == null. Returning null.");
            return null;
        }

        if (alignRotationToGround && item != null)
        {
            // forward = normal × +z lies in the xy plane, perpendicular to the normal. On flat
            // ground the normal (0,1,0) gives forward (1,0,0), so the item faces +x with the
            // ground normal as up.
            Vector3 normal = this.LevelController.TerrainQuery.GetNormal(pos.x, pos.z);
            Vector3 forward = Vector3.Cross(normal, new Vector3(0f, 0f, 1f));
            item.transform.rotation = Quaternion.LookRotation(forward, normal);
        }

        return item;
    }

    /// <summary>
    /// Finds or creates the container named "generated_" plus the given name under the level-assets
    /// path. Repeated calls reuse one object per name.
    /// </summary>
    protected Transform GetItemParent(string itemPrefabName)
    {
        // set parent go
        string itemParentName = "generated_" + itemPrefabName;
        GameObject itemParentGO = GameObject.Find(SceneHierarchy.pathLevelAssets + "/" + itemParentName);
        if (itemParentGO == null)
        {
            GameObject levelAssets = GameObject.Find(SceneHierarchy.pathLevelAssets);
            itemParentGO = new GameObject(itemParentName)
            {
                transform =
                {
                    position = Vector3.zero,
                    parent = levelAssets.transform
                }
            };
        }
        return itemParentGO.transform;
    }

    /// <summary>
    /// Only the central ItemPrefabs list fills the item dictionary; the section loop just logs
    /// configurations whose prefabName matches none of them. With duplicate names, the later prefab
    /// wins.
    /// </summary>
    private void FillItemAndShapePrefabsDictionary()
    {
        ItemPrefabsByName.Clear();
        ShapePrefabsByName.Clear();

        List<GameObject> resourcesList = new List<GameObject>();
        resourcesList.AddRange(this.ItemPrefabs); // add central list
    
        foreach (var sectionDefinition in this.LevelSectionDefinitions) // and add section-specific prefabs
        {
            foreach (var itemConfiguration in sectionDefinition.itemConfigPool.ItemConfigurations)
            {
                // this will throw console errors, but in larger item configurations like set pieces it's crucial not to have every single item in a resource list, otherwise that list is really long
                if (!resourcesList.Exists(item => item.name == itemConfiguration.prefabName))
                {
                    log.Error(Logger.User.Fendario, "Configuration with prefabName '" + itemConfiguration.prefabName + "' in sectionDefinition '" + sectionDefinition.SectionName + "' doesn't have a prefab with identical name. Make sure that prefabName is identical to one prefab from the above prefab lists.");
                }
            }
        }

        foreach (GameObject item in resourcesList)
        {
            this.ItemPrefabsByName[item.name] = item;
        }

        foreach (GameObject item in this.ShapePrefabs)
        {
            this.ShapePrefabsByName[item.name] = item;
        }
    }

    /// <summary>
    /// Each coin lands at a random offset of up to 3 units in x and in y around the crate, at the
    /// crate's z. The coin prefab must carry CoinMagnetCoinScript, which is enabled and set to
    /// follow the character.
    /// </summary>
    public void GenerateCoinCrateCoins(int numCoins, Vector3 cratePos)
    {
        for (int coinGenerateCounter = 0; coinGenerateCounter < numCoins; coinGenerateCounter++)
        {
            float circleRadius = 3f;
            Vector3 spawnPos = cratePos + new Vector3(circleRadius * UnityEngine.Random.Range(-1f, 1f), circleRadius * UnityEngine.Random.Range(-1f, 1f), 0f);
            GameObject coinItem = this.LevelController.ItemPoolManager.ActivateItemFromPool(this.CoinPrefab, spawnPos, Quaternion.identity);
            if (coinItem == null)
            {
                coinItem = GameObject.Instantiate(this.CoinPrefab, cratePos + new Vector3(circleRadius * UnityEngine.Random.Range(-1f, 1f), circleRadius * UnityEngine.Random.Range(-1f, 1f), 0f), Quaternion.identity) as GameObject;
            }
            CoinMagnetCoinScript coinMagnetCoinScript = coinItem.GetComponent<CoinMagnetCoinScript>();
            coinMagnetCoinScript.enabled = true;
            coinMagnetCoinScript.SetFollowBehaviour(AbstractCoinMagnetFollower.CoinFollowBehaviour.PowerupMidRange);
            coinMagnetCoinScript.FollowLemming = true;

            coinItem.transform.parent = GetItemParent("coin_crate_coins");

            this.AllCoinCrateCoins.Add(coinItem);
        }
    }

    /// <summary>
    /// Takes the coin out of AllCoinCrateCoins first. GetComponentInChildren searches active
    /// objects only; if it finds no poolable component, the coin is destroyed instead of pooled.
    /// </summary>
    public void RemoveCoinCrateCoin(GameObject coinGO)
    {
        if (coinGO != null)
        {
            this.AllCoinCrateCoins.Remove(coinGO);
            ItemPoolManager itemPoolManager = GameController.Instance.LevelController.ItemPoolManager;
            AbstractPoolableItem poolableItem = coinGO.GetComponentInChildren<AbstractPoolableItem>();
            if(poolableItem != null)
            {
                itemPoolManager.MoveItemToPool(poolableItem.gameObject);
            }
            else
            {
                GameObject.Destroy(coinGO);
            }

        }
        else
        {
            log.Warn(Logger.User.Fendario, "coinGO == null. Cannot remove coin item.");
        }
    }
}

/// <summary>
/// distanceStart and distanceEnd are overwritten by Initialize from sectionDistance and the list
/// order. A sectionDistance of 0 makes a section unreachable in GetSectionDefinition except as the
/// last-section fallback.
/// </summary>
public abstract class AbstractLevelSectionDefinition
{
    protected AbstractLevelSectionDefinition()
    {
        this.sectionDistance = 100f;
    }

    /// <summary>
    /// GetSectionName returns an empty string both for this default and when no section exists.
    /// </summary>
    public virtual string SectionName
    {
        get
        {
            return string.Empty;
        }
    }

    public float distanceStart;
    public float distanceEnd;
    public float sectionDistance;
    public ItemConfigurationPoolMono itemConfigPool;
}
