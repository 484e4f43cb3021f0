using UnityEngine;
using System.Collections;

public static class LoadingScreenHelper
{
	private static readonly Logger log = new Logger(typeof(LoadingScreenHelper));
	
	public static IEnumerator AnimatedLoadingScreen(PanelLoadingScreenElements loadingScreenElements, float loadDuration, float loadPercentStart, float loadPercentEnd)
	{
		int numAnimationUpdates = 50;
		// Moves the bar in 50 steps spread over loadDuration.
		for (int animIteration = 0; animIteration < numAnimationUpdates; animIteration++) {
			yield return new WaitForSeconds(loadDuration / numAnimationUpdates);
			
			// Progress uses the index before the step, so the last step reaches 49 of 50; with 0
			// to 0.75 the bar ends near 0.735.
			float iterationProgress = (float)animIteration / numAnimationUpdates;
			float loadProgress = Mathf.Lerp(loadPercentStart, loadPercentEnd, iterationProgress);
			if (loadingScreenElements != null) {
				loadingScreenElements.SetLoadProgress(loadProgress);
			}
			else {
				log.Error(Logger.User.Fendario, "loadingScreenElements == null");
			}
		}
	}
}
