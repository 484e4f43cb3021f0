/*
 * Handle editing modes: Position, or Free handles.
 */
using UnityEngine;

public enum MegaHandleType
{
   Position,
   Free,
}
