/*
 * Clicking it while it is rendered logs an analytics sub-beacon and loads the lemming_smash level.
 */
using UnityEngine;

public class MiniGameSigil : MonoBehaviour
{
	public void OnMouseUp()
	{
		if (this.renderer.enabled)
		{
			PinchAnalytics.StartSubBeacon("MainMenuMiniGame");
			LoadingScreen.LoadNextLevel("lemming_smash", true);
		}
	}
}
