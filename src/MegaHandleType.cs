using UnityEngine;

public enum MegaHandleType
{
   /// <summary>
   /// Kind of spline handle: positioned or free.
   /// </summary>
   Position,
   Free,
}
