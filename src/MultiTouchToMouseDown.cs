/*
 * Unity component that only exposes an editable ray depth, defaulting to 50.
 */
using UnityEngine;

public class MultiTouchToMouseDown : MonoBehaviour
{
    public float rayDepth = 50;
}
