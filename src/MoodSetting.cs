/*
 * Editor-serialized data that pairs a mood name with its skybox, terrain-top and terrain-wall
 * materials.
 */
using UnityEngine;

[System.Serializable]
public class MoodSetting
{
	public string moodName;
	public Material materialSkyBox;
	public Material materialTerrainTop;
	public Material materialTerrainWall;
}
