/*
 * Serializable section type adding nothing to AbstractLevelSectionDefinition.
 */
using UnityEngine;

[System.Serializable]
public class LevelSectionDefinitionGeneric : AbstractLevelSectionDefinition
{
}
