/*
 * Coroutine that moves a loading bar from a start fraction to an end fraction in 50 equal timed
 * steps.
 */
using UnityEngine;
using System.Collections;

public static class LoadingScreenHelper
{
	private static readonly Logger log = new Logger(typeof(LoadingScreenHelper));
	
	public static IEnumerator AnimatedLoadingScreen(PanelLoadingScreenElements loadingScreenElements, float loadDuration, float loadPercentStart, float loadPercentEnd)
	{
		int numAnimationUpdates = 50;
		for (int animIteration = 0; animIteration < numAnimationUpdates; animIteration++) {
			// Each step waits loadDuration/50, e.g. 0.75 seconds gives 0.015 seconds per step.
			yield return new WaitForSeconds(loadDuration / numAnimationUpdates);
			
			// Progress counts the step just waited for, so the last step reaches the end value.
			float iterationProgress = (float)(animIteration + 1) / numAnimationUpdates;
			// With start 0.75 and end 1, step index 9 gives progress 0.2 and a bar value of 0.8.
			float loadProgress = Mathf.Lerp(loadPercentStart, loadPercentEnd, iterationProgress);
			if (loadingScreenElements != null) {
				loadingScreenElements.SetLoadProgress(loadProgress);
			}
			else {
				// A null panel only logs an error; the loop still runs all steps.
				log.Error(Logger.User.Fendario, "loadingScreenElements == null");
			}
		}
	}
}
