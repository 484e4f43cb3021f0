using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks items uniformly at random from the section's pool.
/// </summary>
public class HeuristicItemGenerationMethod : AbstractItemGenerationMethod
{
	public HeuristicItemGenerationMethod(List<LevelSectionDefinitionGeneric> levelSectionDefinitions)
	{
		LevelSectionDefinitions = new List<AbstractLevelSectionDefinition>();
		levelSectionDefinitions.ForEach(item => LevelSectionDefinitions.Add(item));
	}

    /// <summary>
    /// It always instantiates, even for empty space configurations, unlike the Eddington method.
    /// </summary>
    protected override GeneratedItemDescription GenerateNextItem(AbstractLevelSectionDefinition sectionDefinition)
	{
		GeneratedItemDescription lastItem = GetLastGeneratedItem();

		ItemConfigurationPoolMono itemConfigPool = sectionDefinition.itemConfigPool;
		List<ItemConfiguration> itemConfigList = itemConfigPool.ItemConfigurations;
		ItemConfiguration itemConfig = itemConfigList[UnityEngine.Random.Range(0, itemConfigList.Count)];

		Vector3 itemPosition = GenerateItemPos(lastItem, itemConfig);

		GameObject gameObject = InstantiateShapedItem(itemConfig, itemPosition);

		return new GeneratedItemDescription(gameObject, itemConfig, itemPosition, string.Empty);
	}

    private Vector3 GenerateItemPos(GeneratedItemDescription previousItem, ItemConfiguration currentItemConfig)
    {
        Vector3 itemPosition = Vector3.zero;

		if (previousItem != null)
        {
			// Onyl way to find min & max would be to check all prefabs at start of level. going with some values for now
			float distance = Mathf.Lerp(previousItem.ItemConfiguration.minForwardDistance, previousItem.ItemConfiguration.maxForwardDistance, UnityEngine.Random.Range(0f, 1f));
			if (distance < 4f)
            {
				distance = 4f;
            }
			// Measures from the previous object's current position, which may have moved since it
			// spawned.
			itemPosition = previousItem.GameObject.transform.position + new Vector3(distance, 0, 0);
		}
        else
        {
			itemPosition = LemmingStartPos.position + new Vector3(firstItemDistance, 0, 0);
		}

		// For now we generate on a unity grid. Proto-typing a simple solution first.
		// Strangely roundToInt does not give us the desired rounding.
		float posX = itemPosition.x;
		// Snaps x to a multiple of 4, for example 13 → 12.
		posX = Mathf.RoundToInt(posX / cellSizeX) * cellSizeX;
		itemPosition = itemPosition.NewSetX(posX);

		float ypos = LevelController.TerrainQuery.GetHeight(itemPosition.x, itemPosition.z);
		float groundDistance = Mathf.Lerp(currentItemConfig.minDistanceToGround, currentItemConfig.maxDistanceToGround, UnityEngine.Random.Range(0f, 1f));
		itemPosition.y = ypos + groundDistance;

		return itemPosition;
	}
}
