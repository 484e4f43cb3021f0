using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LessonGameItem: AbstractTutorialLesson
{
	public GameObject gameItemPrefab;
	
	public override DisplayMode TutorialDisplayMode {
		get {
			return DisplayMode.WorldSpaceRefTransform;
		}
	}
	
	/// <summary>
	/// Shows the hint when a spawned instance of gameItemPrefab lies between 2 and 8 units ahead of
	/// the character on x.
	/// </summary>
	protected override bool OnCheckShowLesson()
	{
		bool ret = false;
		if (this.LevelController != null) {
			// Find temporary reference transform which will be used to display the arrow. Goal is
			// to have it pointing the the gameItem prefab. Since prefabs can't be referenced in a texted
			// scene we use the first matching instance of that prefab in the scene to pull  the positional
			// information.
			List<GeneratedItemDescription> allGameItems = this.LevelController.ItemGenerator.AllGeneratedItems;
			if (allGameItems != null) {
				foreach (GeneratedItemDescription itemDesc in allGameItems) {
					// Matches by prefab name, so any other prefab with the same name triggers this
					// lesson too.
					if (itemDesc.ItemConfiguration.prefabName == gameItemPrefab.name && itemDesc.GameObject != null) {
						Transform refTransform = itemDesc.GameObject.transform;
						Vector3 charPos = this.LevelController.GameCharacter.transform.position;
						// If the item holds a LemmingFuelRefill, the arrow points at that child
						// rather than the item root.
						LemmingFuelRefill lfr = itemDesc.GameObject.GetComponentInChildren<LemmingFuelRefill>();
						if (lfr != null) {
							refTransform = lfr.transform;
						}
						Vector3 itemPos = refTransform.position;
						// The loop does not break, so with several items in range the last one in
						// the list becomes the reference.
						if (itemPos.x > charPos.x + 2 && itemPos.x < charPos.x + 8) {
							this.TutorialReferenceTransform = refTransform;
							ret = true;
						}
					}
				}
			}
		}
		
		return ret;
	}
}
