/*
 * Picks one configured mood at random and applies it. It sets the global skybox and assigns shared
 * materials to terrain renderers by name. A null or empty list only logs an error.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoodSettingManager
{
	protected readonly Logger log = new Logger(typeof(MoodSettingManager));
	
	public MoodSettingManager(List<MoodSetting> moodSettings)
	{
		MoodSettings = moodSettings;
		// Seeded with the current millisecond, a value from 0 to 999, so there are at most 1000
		// distinct sequences.
		Random = new System.Random(System.DateTime.Now.Millisecond);
	}
	
	public List<MoodSetting> MoodSettings
	{
		get; private set;
	}

	private System.Random Random
	{
		get; set;
	}
	
	public void ApplyRandomMood()
	{
		if(MoodSettings != null && MoodSettings.Count > 0)
		{	
			// Next(count) returns a value from 0 to count - 1, so the index is always valid.
			int chosenIndex = Random.Next(MoodSettings.Count);
			MoodSetting chosenMood = MoodSettings[chosenIndex];
			
			log.Debug(Logger.User.Welvetro, "Applying mood: " + chosenMood.moodName);
			ApplySkyBox(chosenMood.materialSkyBox);
			ApplyTerrain(chosenMood.materialTerrainTop, chosenMood.materialTerrainWall);
		}
		else
		{
			log.Error(Logger.User.Welvetro, "Cannot apply random mood setting, settings are null or empty");
		}
	}
	
	private void ApplyTerrain(Material materialTop, Material materialWall)
	{
		LevelController levelController = GameController.Instance.LevelController;
		List<GameObject> terrainParts = levelController.EndlessTerrain.AllTerrainParts;
		terrainParts.ForEach(terrainGameObject =>
			{
				Renderer[] terrainRenderers = terrainGameObject.GetComponentsInChildren<Renderer>(true);
				foreach(Renderer terrainRenderer in terrainRenderers)
				{
					// "top" is checked first, so a name containing both words gets the top
					// material; renderers matching neither keep their material.
					if(terrainRenderer.name.Contains("top"))
					{
						terrainRenderer.sharedMaterial = materialTop;
					}
					else if (terrainRenderer.name.Contains("wall"))
					{
						terrainRenderer.sharedMaterial = materialWall;
					}
				}
			}
		);
	}
	
	private void ApplySkyBox(Material material)
	{
		RenderSettings.skybox = material;
	}
}
