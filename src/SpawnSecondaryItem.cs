/*
 * Spawns an optional item as a child of this object. Awake rolls against spawnProbability and
 * creates either a shaped item through the level's item generator or a plain prefab instance.
 * Start then places the item spawnHeight above this object with identity rotation.
 */
using UnityEngine;

public class SpawnSecondaryItem : MonoBehaviour {

	protected static readonly Logger log = new Logger(typeof(SpawnSecondaryItem));

    public GameObject itemPrefab;
    public GameObject shapePrefab;
    public float spawnProbability = 1f;
    public float spawnHeight = 4f;

    private GameObject SpawnedItem { get; set; }

    public void Awake () {
        // Example: with spawnProbability 0.25, roughly a quarter of the instances spawn an item.
        if (Random.Range(0f, 1f) <= this.spawnProbability) { // includes 1f
            if (itemPrefab != null) {
                // The shaped path is taken only when a shape prefab and a live level controller
                // both exist; otherwise the plain prefab is used.
                if (shapePrefab != null && GameController.Instance != null && GameController.Instance.LevelController != null) {
                    AbstractItemGenerationMethod itemMethod = GameController.Instance.LevelController.ItemGenerator.ItemGenerationMethod;
                    SpawnedItem = itemMethod.InstantiateShapedItem(itemPrefab, shapePrefab, shapePrefab.name, Vector3.zero, false, true);
                    SpawnedItem.transform.parent = transform;
                } else {
                    SpawnedItem = Instantiate(itemPrefab) as GameObject;
                    SpawnedItem.transform.parent = transform;
                }
            } else {
                log.Error(Logger.User.Fendario, "itemPrefab == null");
            }
        } else {
            SpawnedItem = null;
        }
    }

    public void Start () {

        if (SpawnedItem != null) {
            // Positioning is done in Start, after Awake has created the item and parented it.
            Vector3 position = this.transform.position + new Vector3(0, this.spawnHeight, 0);
            SpawnedItem.transform.position = position;
            SpawnedItem.transform.rotation = Quaternion.identity;
        }
        
    }
}
