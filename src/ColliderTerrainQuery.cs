/*
 * Answers terrain height and normal queries by casting a ray straight down from high above the
 * point. It tests the cached terrain colliders one at a time and takes the first hit. The list is
 * rebuilt on each terrain regeneration from the first collider found in each terrain object. It is
 * fetched again from the scene when a destroyed collider is met.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColliderTerrainQuery : ITerrainQuery
{
    /// <summary>
    /// Rays start at y 1000 and point down, so terrain above that height is never hit.
    /// </summary>
    private const float rayStartHeight = 1000.0f;

    protected static readonly Logger log = new Logger(typeof(ColliderTerrainQuery));

    private List<Collider> TerrainColliders { get; set; }

    public ColliderTerrainQuery()
    {
        TerrainColliders = new List<Collider>();
    }

    public void OnMessageTerrainRegenerated(List<GameObject> terrainObjects)
    {
        log.InfoJG("OnMessageTerrainRegenerated()");
        TerrainColliders = new List<Collider>();

        foreach (var item in terrainObjects)
        {
            TerrainColliders.Add(item.GetComponentInChildren<Collider>());
        }
    }

    /// <summary>
    /// Evaluate the height of the terrain using colliders.
    /// </summary>
    /// <param name="x"> The reference x coordinate.</param>
    /// <param name="z"> The reference z coordinate.</param>
    /// <returns> Terrain height during reference coordinates.</returns>
    public float GetHeight(float x, float z)
    {
        // Returns 0 when no collider is hit.
        float returnValue = 0.0f;

        RaycastHit hit;

        if (GetRayHit(x, z, out hit))
        {
            returnValue = hit.point.y;
        }

        return returnValue;
    }

    public Vector3 GetNormal(float x, float z)
    {
        // Returns straight up when no collider is hit.
        Vector3 returnValue = new Vector3(0.0f, 1.0f, 0.0f);

        RaycastHit hit;
        if (GetRayHit(x, z, out hit))
        {
            returnValue = hit.normal;
        }
        return returnValue;
    }

    private bool GetRayHit(float x, float z, out RaycastHit raycastHit)
    {
        if (TerrainColliders != null)
        {
            Ray ray = new Ray(new Vector3(x, rayStartHeight, z), new Vector3(0.0f, -1.0f, 0.0f));

            RaycastHit hit;

            foreach (Collider item in TerrainColliders)
            {
                if (item == null)
                {
                    log.Error(Logger.User.Fendario, "One of the mesh colliders has become zero. Returning and trying to re-fetch colliders.");
                    OnMessageTerrainRegenerated(EndlessTerrain.GetTerrainPrefabs());
                    // After the refetch the loop stops, so this call still reports a miss; only
                    // later calls use the new list.
                    break;
                }

                if (item.Raycast(ray, out hit, float.MaxValue))
                {
                    raycastHit = hit;
                    return true;
                }
            }

            log.Warn(Logger.User.Fendario, "Ray with terrain intersection failed. No intersection point found. (x=" + x + ",z=" + z + ")");
        }
        else
        {
            log.Error(Logger.User.Fendario, "TerrainCollider == null. Returning invalid default terrain height.");
        }
        raycastHit = new RaycastHit();
        return false;
    }
}
