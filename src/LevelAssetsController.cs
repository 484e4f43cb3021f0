/*
 * Shows or hides the level's lights object, and logs an error instead when that object is
 * unassigned.
 */
using UnityEngine;

public class LevelAssetsController : MonoBehaviour
{
	private static readonly Logger log = new Logger(typeof(LevelAssetsController));
	
	public GameObject lightsLevel;
	
	public void EnableAssets(bool flag) {
		if (lightsLevel != null) {
			lightsLevel.SetActive(flag);
		}
		else {
			log.Error(Logger.User.Fendario, "lightsLevel == null");
		}
	}
}
