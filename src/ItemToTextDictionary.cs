/*
 * Inspector-filled mapping between item prefabs and the text characters that stand for them in
 * encoded sequences.
 */
using UnityEngine;

public class ItemToTextDictionary : MonoBehaviour
{
	public PrefabCharacterPair[] prefabToCharacterMap;
}

[System.Serializable]
public class PrefabCharacterPair
{
	public GameObject prefab;
	public string character = string.Empty;

	public PrefabCharacterPair()
	{

	}

	public PrefabCharacterPair(GameObject prefab, string character)
	{
		this.prefab = prefab;
		this.character = character;
	}
}
