/*
 * Holds a section's input string, order (default 2) and character-item JSON; being NonSerialized,
 * the JSON is never saved by Unity.
 */
using UnityEngine;
using System;

public class LevelSectionDefinitionEddingtonParams : MonoBehaviour {
	protected static readonly Logger log = new Logger(typeof(LevelSectionDefinitionEddingtonParams));
	
	public string eddingtonInputString = string.Empty;
	public int order = 2;
	[System.NonSerialized] public string characterItemDictionaryJson = string.Empty;
}
