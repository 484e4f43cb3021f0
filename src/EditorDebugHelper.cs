/*
 * Draws recorded player trails as small wire cubes in the scene view, in edit mode too. Each point
 * holds a 2D position in x and y and a colour value in z, named playerCoolness. Only points within
 * 1000 units of the drawing camera are drawn.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EditorDebugHelper : MonoBehaviour
{
    private List<List<Vector3>> playerTrails = new List<List<Vector3>>();

    public List<List<Vector3>> PlayerTrails
    {
        get
        {
            return playerTrails;
        }

        set
        {
            playerTrails = value;
        }
    }

    public void OnDrawGizmos()
    {
        // special test rendering in edit mode
        Gizmos.color = new Color(0.5F, 0.5F, 0.5F, 0.5F);
        foreach (List<Vector3> singlePlayTrail in playerTrails)
        {
            foreach (Vector3 position in singlePlayTrail)
            {
                // z is not used as depth. It only picks the colour, and the cube is placed at z =
                // 0.
                float playerCoolness = position.z;
                if (playerCoolness > 0.7)
                {
                    Gizmos.color = new Color(1.0F - (playerCoolness * 3), playerCoolness, 0);
                }
                else
                {
                    // At or below 0.7 the colour shifts from red toward blue. For example, z = 0.3
                    // gives (0.7, 0, 0.3).
                    Gizmos.color = new Color(1.0F - playerCoolness, 0, playerCoolness);
                }

                Vector3 playerPos = new Vector3(position.x, position.y, 0);
                if (Vector3.Distance(Camera.current.transform.position, playerPos) < 1000)
                {
                    Gizmos.DrawWireCube(playerPos, new Vector3(0.25F, 0.25F, 0.25F));
                }
            }
        }
    }
}
