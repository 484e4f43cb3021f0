/*
 * Sets the loading text once in Awake, picking a random localization code from the list, or a
 * default code when the list is null or empty. SetLoadProgress lets the loader push progress into
 * the bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelLoadingScreenElements : MonoBehaviour
{
	public UILabel labelLoadingText;
	public UISlider loadingProgressBar;
	
	public List<string> randomizableLocaCodes;
	
	public void Awake()
	{
		if (this.randomizableLocaCodes != null && this.randomizableLocaCodes.Count > 0)
		{
			labelLoadingText.text = Loca.Get(randomizableLocaCodes[Random.Range(0, randomizableLocaCodes.Count)]);
		}
		else
		{
			labelLoadingText.text = Loca.Get("LoadingScreen.Loading");
		}
	}
	
	public void SetLoadProgress(float progress)
	{
		if (loadingProgressBar != null)
		{
			loadingProgressBar.sliderValue = progress;
		}
		else
		{
			log.Error(Logger.User.Fendario, string.Empty);
		}
	}
	
	protected readonly Logger log = new Logger(typeof(PanelLoadingScreenElements));
}
