/*
 * Vector2 and Vector3 are structs passed by value, so each method changes its own copy and returns
 * it, and the caller's vector stays as it was; for example, (1,2,3).NewSetY(5) gives (1,5,3).
 */
using UnityEngine;

// Copies of a vector with one component replaced.
public static class VectorExtensions
{
    public static Vector3 NewSetX(this Vector3 v, float x)
    {
        v.x = x;
        return v;
    }

    public static Vector3 NewSetY(this Vector3 v, float y)
    {
        v.y = y;
        return v;
    }

    public static Vector3 NewSetZ(this Vector3 v, float z)
    {
        v.z = z;
        return v;
    }

    public static Vector2 NewSetX(this Vector2 v, float x)
    {
        v.x = x;
        return v;
    }
}
