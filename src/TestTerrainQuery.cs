/*
 * Fixed ITerrainQuery that answers every point with height 2 and a straight-up normal, and does
 * nothing on regeneration messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestTerrainQuery : ITerrainQuery {
    public float GetHeight (float x, float z) {
        return 2f;
    }

    public Vector3 GetNormal (float x, float z) {
        return new Vector3(0f, 1f, 0f);
    }

    public void  OnMessageTerrainRegenerated (List<GameObject> terrainObjects) {
        
    }
}
