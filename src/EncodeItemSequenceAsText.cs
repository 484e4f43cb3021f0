/*
 * Turns hand-placed scene items into a string of characters, one per item in left-to-right order,
 * using the prefab-to-character mapping of an ItemToTextDictionary. Awake builds a JSON-like text
 * of the mapping and then calls GetEncodedSceneString. That method walks the hierarchy under the
 * Eddington scene root, picks out objects named like a mapped prefab, sorts them by x, appends
 * each one's character and records a sample height per item name. The results are kept in public
 * properties for other components to read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EncodeItemSequenceAsText : MonoBehaviour
{
    private static readonly Logger log = new Logger(typeof(EncodeItemSequenceAsText));

    public ItemToTextDictionary itemToTextDictionary;

    private List<PrefabCharacterPair> PrefabToCharacterMap { get; set; }

    /// <summary>
    /// Orders items by world x, ascending.
    /// </summary>
    private static int CompareGameObjectsByPosX(GameObject goA, GameObject goB) { return goA.transform.position.x.CompareTo(goB.transform.position.x); }

    public string EncodedSequence { get; set; }

    public string SequenceDictionaryJson { get; set; }

    public Dictionary<string, float> ItemSampleHeights { get; set; }

    public void Awake()
    {
        EncodedSequence = string.Empty;
        ItemSampleHeights = new Dictionary<string, float>();

        // Create an ordered copy for consistency with auto generator
        PrefabToCharacterMap = new List<PrefabCharacterPair>(itemToTextDictionary.prefabToCharacterMap);
        

        // Builds text such as {"a":"Rock", "b":"Tree"}, with a comma between pairs and none after
        // the last pair.
        string jsonDictionary = "{";
        for (int i = 0; i < PrefabToCharacterMap.Count; i++)
        {
            PrefabCharacterPair prefabCharPair = PrefabToCharacterMap[i];

            jsonDictionary += "\"" + prefabCharPair.character + "\":\""   + prefabCharPair.prefab.name + "\"";
            if (i < PrefabToCharacterMap.Count - 1)
            {
                jsonDictionary += ", ";
            }
        }
        jsonDictionary += "}";

        SequenceDictionaryJson = jsonDictionary;
        log.Info(Logger.User.Fendario, "jsonDictionary: " + jsonDictionary);

        Dictionary<string, float> itemSampleHeights = new Dictionary<string, float>();
        // Awake runs before any Start in the scene, so components that read the sequence in Start
        // see it filled.
        EncodedSequence = GetEncodedSceneString(PrefabToCharacterMap, out itemSampleHeights);
        ItemSampleHeights = itemSampleHeights;

    }

    public static string GetEncodedSceneString(List<PrefabCharacterPair> prefabToCharacterMap, out Dictionary<string, float> outItemSampleHeights)
    {
        outItemSampleHeights = new Dictionary<string, float>();

        // A missing root yields an empty sequence and an empty height table.
        GameObject itemsRoot = GameObject.Find(SceneHierarchy.pathEddingtonSceneEntities);
        if (itemsRoot == null)
        {
            log.Info(Logger.User.Fendario, "itemsRoot == null. Please Make sure that " + SceneHierarchy.pathEddingtonSceneEntities + " exists and contains all items.");

            return string.Empty;
        }

        List<GameObject> itemsInScene = new List<GameObject>();

        // Depth-first walk: an object whose name matches a mapped prefab is taken as an item and
        // its children are not searched, while any other object is descended into.
        Stack<Transform> stackTrans = new Stack<Transform>();
        stackTrans.Push(itemsRoot.transform);
        while (stackTrans.Count > 0)
        {
            Transform currentTrans = stackTrans.Pop();
            foreach (Transform child in currentTrans)
            {
                if(IsItem(prefabToCharacterMap, child.gameObject))
                {
                    itemsInScene.Add(child.gameObject);
                }
                else
                {
                     stackTrans.Push(child);
                }
                
            }
        }

        // Have them sorted. Issue in Eddington is that items somehow end up on top of each other => Hint: there seem to be duplicates
        itemsInScene.Sort(CompareGameObjectsByPosX);

        GameObject lastGO = null;
        foreach (GameObject itemGO in itemsInScene)
        {
            // Warn for possible duplicates
            if ((lastGO != null) && (Vector3.Distance(lastGO.transform.position, itemGO.transform.position) < 0.1f))
            {
                log.Warn(Logger.User.Fendario, "Possible duplicate detected at position " + lastGO.transform.position + ". Items: (" + lastGO.name + ", " + itemGO.name + ")");
            }

            lastGO = itemGO;
        }


        // The first item of each name in x order supplies the sample height for that name.
        foreach (GameObject itemGO in itemsInScene)
        {
            if (outItemSampleHeights.ContainsKey(itemGO.name) == false)
            {
                outItemSampleHeights[itemGO.name] = itemGO.transform.position.y;
            }
        }

        
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < itemsInScene.Count; i++)
        {
            // Pairs are matched by exact name, so instances must keep their prefab's name; when
            // several pairs share a name, the first one wins.
            PrefabCharacterPair prefabCharacterPair = prefabToCharacterMap.Find(item => item.prefab.name == itemsInScene[i].name);
            sb.Append(prefabCharacterPair.character);
        }
        string encodedSequence = sb.ToString();

        log.Info(Logger.User.Fendario, "EncodedSequence: '" + sb.ToString() + "'");

        return encodedSequence;
    }

    /// <summary>
    /// An object counts as an item when its name equals the name of any mapped prefab.
    /// </summary>
    public static bool IsItem(List<PrefabCharacterPair> prefabToCharacterMap, GameObject itemGO)
    {
        return prefabToCharacterMap.Exists(item => item.prefab.name == itemGO.name);
    }
}
