// Stand-in for ClockStone's ObjectPoolController: no pooling, hands on to Object.Instantiate and
// Object.Destroy.
using UnityEngine;

public static class ObjectPoolController
{
	public static GameObject Instantiate(GameObject prefab) { return Object.Instantiate(prefab) as GameObject; }

	public static void Destroy(GameObject obj) { Object.Destroy(obj); }
}
