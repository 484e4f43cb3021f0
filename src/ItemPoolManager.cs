/*
 * Keeps inactive copies of poolable prefabs in lists keyed by PoolItemId, for reuse instead of new
 * instances. Awake creates a root under the level assets and pregenerates the listed counts.
 * ActivateItemFromPool takes the first stored item for the prefab's id, instantiating one on a
 * miss, positions it and calls Activate. MoveItemToPool inactivates an item, reparents it to the
 * root, sets x to -100, appends it and tracks the largest list size per id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PoolPregeneratePrefab
{
	public AbstractPoolableItem poolableItemPrefab;
	/// <summary>
	/// Each entry makes ten copies unless changed.
	/// </summary>
	public int numPregeneratedItems = 10;

}


public class ItemPoolManager : MonoBehaviour
{
	
	protected static readonly Logger log = new Logger( typeof( ItemPoolManager ));
	
	public GameObject ItemPoolRoot { get; private set; }
	private Dictionary<string, List<GameObject>> ItemPool { get; set; }
	/// <summary>
	/// The highest list length seen per id; it only ever grows.
	/// </summary>
	private Dictionary<string, int> PoolSize { get; set; }

	public List<PoolPregeneratePrefab> poolPregeneratePrefabs;
	
	
	
	public void Awake ()
	{
		ItemPool = new Dictionary<string, List<GameObject>> ();
		PoolSize = new Dictionary<string, int>();
		
		ItemPoolRoot = new GameObject ("item_pool");
		// Requires an object at SceneHierarchy.pathLevelAssets; if none is found, the .transform
		// access throws.
		ItemPoolRoot.transform.parent = GameObject.Find (SceneHierarchy.pathLevelAssets).transform;
		
		PregenerateItems ();
	}
	
	private void PregenerateItems ()
	{
		// With no GameController instance, nothing is pregenerated.
		if (GameController.Instance == null)
			return;

		if (poolPregeneratePrefabs != null)
		{
			log.InfoJG ("PregenerateItems()");
			
			foreach (var pregeneratePrefab in poolPregeneratePrefabs)
			{
				if (pregeneratePrefab.poolableItemPrefab != null && pregeneratePrefab.poolableItemPrefab.gameObject != null)
				{
					for (int i = 0; i < pregeneratePrefab.numPregeneratedItems; i++) 
					{
						GameObject item = Instantiate (pregeneratePrefab.poolableItemPrefab.gameObject) as GameObject;
						MoveItemToPool (item);
					}
				}
				else
				{
					log.Error (Logger.User.Fendario, "Failed to pre-generate pool items for prefab.");
					
					if (pregeneratePrefab != null)
					{
						log.Error (Logger.User.Fendario, "Prefab: '" + pregeneratePrefab.poolableItemPrefab + "'");
					}
				}
			}
		}
	}
	
	
	
	public GameObject ActivateItemFromPool (GameObject itemPrefab, Vector3 spawnPosition, Quaternion spawnRotation)
	{
		// The key comes from the prefab's script, while MoveItemToPool files items by the
		// instance's id; in the shown subclasses that id is a per-class constant, so the two
		// match.
		var poolableItemScript = itemPrefab.GetComponent <AbstractPoolableItem>();
		
		if (poolableItemScript == null)
		{
			log.Error (Logger.User.Fendario, "Cannot activate item from pool because the given prefab parent is not a poolable item. Returning null.");
			return null;
		}
		
		GameObject itemGO = null;
		
		if (ItemPool.ContainsKey (poolableItemScript.PoolItemId))
		{
			var itemList = ItemPool[poolableItemScript.PoolItemId];
			
			if (itemList != null && itemList.Count > 0)
			{
				// Items are taken from the front and returned to the end, so the item returned
				// earliest is reused first.
				itemGO = itemList[0];
				itemList.RemoveAt (0);
			}
		}
			
		if (itemGO == null)
		{
			// A missed item is left without the pool parent and is counted only once it is
			// returned.
			itemGO = Instantiate (itemPrefab) as GameObject;
			log.InfoJG ("Pool Miss. Instantiating item (prefab = '" + itemPrefab.name + "').");
		}
		
		itemGO.transform.position = spawnPosition;
		itemGO.transform.rotation = spawnRotation;
		
		var pooledItemScript = itemGO.GetComponent <AbstractPoolableItem>();
		
		if (pooledItemScript != null)
		{
			// Enabled before Activate, so the subclass's OnActivate already sees the component
			// enabled.
			pooledItemScript.enabled = true;
			pooledItemScript.Activate();
		}
		else
		{
			log.Error (Logger.User.Fendario, "Failed to activate item because it doesn't implement the abstract base class for poolable items.");
		}
		
		return itemGO;
	}
	
	public void MoveItemToPool (GameObject poolableItemGO)
	{
		var poolableItem = poolableItemGO.GetComponent <AbstractPoolableItem>();
		
		if (poolableItem != null)
		{
			poolableItem.Inactivate();
			poolableItem.enabled = false;
			poolableItemGO.transform.parent = ItemPoolRoot.transform;
			// Only x changes; y and z keep their values.
			poolableItemGO.transform.position = poolableItemGO.transform.position.NewSetX (-100f);
			
			if (!ItemPool.ContainsKey (poolableItem.PoolItemId))
			{
				// The first return for an id creates its list and a size of zero.
				ItemPool [poolableItem.PoolItemId] = new List<GameObject>();
				PoolSize [poolableItem.PoolItemId] = 0;
			}
			
			// Nothing checks whether the item is already listed, so returning it twice files it
			// twice.
			ItemPool[poolableItem.PoolItemId].Add (poolableItemGO);
			
			if (ItemPool[poolableItem.PoolItemId].Count > PoolSize[poolableItem.PoolItemId])
			{
				PoolSize[poolableItem.PoolItemId] = ItemPool[poolableItem.PoolItemId].Count;
				
				// Logs each time the high-water mark reaches a multiple of 10, for example 10 or
				// 20.
				if (PoolSize[poolableItem.PoolItemId] % 10 == 0)
				{
					log.InfoJG ("PoolSize["+poolableItem.PoolItemId+"] = " + PoolSize[poolableItem.PoolItemId]);
				}
			}
		}
		else
		{
			log.Error (Logger.User.Fendario, "Cannot move gameObject '" + poolableItemGO.name + "' to item pool as it is not an IPoolableItem.");
		}
	}
	
}
