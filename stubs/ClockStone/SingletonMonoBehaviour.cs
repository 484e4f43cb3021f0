// Stand-in for ClockStone's SingletonMonoBehaviour<T>: Instance finds the scene's T or creates one
// that survives scene loads.
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				Object[] found = Object.FindObjectsOfType(typeof(T));
				instance = found.Length > 0 ? found[0] as T : null;
			}
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}
