/*
 * Terrain sampling by x and z for height and normal, refreshed when the terrain objects are
 * regenerated.
 */
using UnityEngine;

using System.Collections.Generic;

public interface ITerrainQuery {
    float GetHeight (float x, float z);
    Vector3 GetNormal (float x, float z);
		
    void OnMessageTerrainRegenerated (List<GameObject> terrainObjects);
}
