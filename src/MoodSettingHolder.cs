/*
 * Scene component that holds the mood list edited in the inspector, which LevelController passes
 * on.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoodSettingHolder : MonoBehaviour
{
	public List<MoodSetting> moodSettings;
}
