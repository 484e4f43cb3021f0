/*
 * Each Update switches generated items on or off by whether they lie inside a box around the
 * reference transform. Items that are out of sight behind it are removed through the item
 * generator. Coin crate coins are only removed, never switched. An item with tracked children
 * counts as visible if any child is, and as passed only if every child is.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemActivator
{
    /// <summary>
    /// The generator of the game items
    /// </summary>
    private ItemGenerator itemGenerator;

    private List<GeneratedItemDescription> Items {
        get {
            if (itemGenerator == null) {
                // Fetched on first access and cached; both list properties share this field.
                itemGenerator = GameController.Instance.LevelController.ItemGenerator;
            }
            return itemGenerator.AllGeneratedItems;
        }
    }
    private List<GameObject> CoinCrateCoins
    {
        get
        {
            if (itemGenerator == null)
            {
                itemGenerator = GameController.Instance.LevelController.ItemGenerator;
            }
            return itemGenerator.AllCoinCrateCoins;
        }
    }

    /// <summary>
    /// The parent transform of the generated items
    /// </summary>
    private Transform ReferenceTransform { get; set; }

    /// <summary>
    /// The maximum distance before a item gets disabled
    /// </summary>
    private float VisibleDistanceX { get; set; }
    private float VisibleDistanceY { get; set; }

    /// <summary>
    /// Hysteresis value. Prevents flickering
    /// </summary>
    private float Tolerance { get; set; }

    public ItemActivator(Transform referenceTransform, float visibleDistanceX, float visibleDistanceY, float tolerance) {
        ReferenceTransform = referenceTransform;
        VisibleDistanceX = visibleDistanceX;
        VisibleDistanceY = visibleDistanceY;
        Tolerance = tolerance;
    }
    /// <summary>
    /// Updates the activation state of all items
    /// </summary>
    public void Update() {
        if (Items != null) {
            // A copy is iterated, so the loop is unaffected if removing an item changes the
            // generator's list.
            new List<GeneratedItemDescription>(Items).ForEach(item => {
                if (item.GameObject != null) {
                    // Non barrier elements have child objects because they use an audio source as abstraction.
                    // Therefore we have to check if the item has child source objects and these objects are in sight
                    if (item.ChildObjectsToTrack.Count == 0) {
                        SightState sight = this.CheckSight(item.GameObject, item.MainTransformToTrack);
                        if (sight == SightState.InSight) {
                            item.GameObject.SetActive(true);
                        } else {
                            item.GameObject.SetActive(false);
                            if (sight == SightState.OutOfSightAndAlreadyPassed) {
                                this.RemoveGeneratedItem(item);
                            }
                        }
                    } else {
                        // First check if any sight situation exists
                        bool foundVisibleObject = false;
                        // Starts as passed and is cleared by any child that is in sight or still
                        // ahead. For example, children passed, passed, ahead leave the item hidden
                        // but kept.
                        bool foundPassedObject = true;
                        foreach (var trackedObject in item.ChildObjectsToTrack) {
                            var childSight = this.CheckSight(trackedObject.Value, trackedObject.Key);
                            if (childSight == SightState.InSight) {
                                foundVisibleObject = true;
                                foundPassedObject = false;
                                break;
                            } else if (childSight == SightState.OutOfSight) {
                                foundPassedObject = false;
                            }
                        }

						if (foundVisibleObject) {
							item.GameObject.SetActive (true);
						} else {
							item.GameObject.SetActive (false);
							if (foundPassedObject) {
								this.RemoveGeneratedItem (item);
							}
						}
					}
				}
			});
		}

        if(CoinCrateCoins != null)
        {
            new List<GameObject>(CoinCrateCoins).ForEach(item => 
            {
                SightState sight = this.CheckSight(item, item.transform);
				if (sight == SightState.OutOfSightAndAlreadyPassed) {
					this.itemGenerator.RemoveCoinCrateCoin (item);
				}
            });
        }
    }

    private void RemoveGeneratedItem(GeneratedItemDescription item) {
        this.itemGenerator.RemoveGeneratedItem(item);
    }

    private SightState CheckSight (GameObject gameObject, Transform transform) {
        if (gameObject != null) {
            float currentVisibleDistanceX = VisibleDistanceX;
            float currentVisibleDistanceY = VisibleDistanceY;

            // Hysteresis example with VisibleDistanceX 20 and Tolerance 2: an active object stays
            // in sight up to 22 units away, while an inactive one appears only within 18.
            if (gameObject.activeInHierarchy) {
                currentVisibleDistanceX += Tolerance;
                currentVisibleDistanceY += Tolerance;
            } else {
                currentVisibleDistanceX -= Tolerance;
                currentVisibleDistanceY -= Tolerance;
            }

            float distanceX = Mathf.Abs(transform.position.x - ReferenceTransform.position.x);
            float distanceY = Mathf.Abs(transform.position.y - ReferenceTransform.position.y);
            // Both axes must be strictly within range. Distances are absolute, so the box reaches
            // equally behind and ahead.
            bool inSight = distanceX < currentVisibleDistanceX && distanceY < currentVisibleDistanceY;

            if (inSight) {
                return SightState.InSight;
            } else if (transform.position.x < ReferenceTransform.position.x) {
                return SightState.OutOfSightAndAlreadyPassed;
            } else {
                return SightState.OutOfSight;
            }
        }
        // A missing object counts as out of sight ahead, so a missing child never lets its item be
        // removed.
        return SightState.OutOfSight;
    }

    /// <summary>
    /// Shows or hides every generated item at once without sight checks; the next Update applies
    /// the checks again.
    /// </summary>
    public void SetAllVisible (bool visible) {
        if (Items != null) {
            Items.ForEach(item => {
                item.GameObject.SetActive(visible);
            });
        }
    }
    /// <summary>
    /// Only the passed state leads to removal; OutOfSight also covers objects level with the
    /// reference in x.
    /// </summary>
    private enum SightState {
        OutOfSight,
        OutOfSightAndAlreadyPassed,
        InSight
    }
}
