/*
 * Spawns floating info texts by cloning a prototype and parenting the clone to the UI camera. The
 * camera is looked up first under the level path, then under the menu path, and the result is
 * cached. Each clone then animates and destroys itself.
 */
using UnityEngine;

public class FadingInfoTextHelper: MonoBehaviour
{
	public FadingInfoTextNGUI fadingInfoTextPrototype;
	
	private GameObject uiCamera;
	
	private GameObject UiCamera {
		get {
			if (this.uiCamera == null) {
				this.uiCamera = GameObject.Find(SceneHierarchy.pathUiCameraLevel);
			}
			if (this.uiCamera == null) {
				this.uiCamera = GameObject.Find(SceneHierarchy.pathUiCameraMenu);
			}
			return this.uiCamera;
		}
	}
	
	public void AddFadingInfoText(string text) 
	{
		this.AddFadingInfoText(text, FadingInfoTextNGUI.defaultTextColor);
	}
	
	public void AddFadingInfoText(string text, Color textColor) 
	{
		FadingInfoTextNGUI fadingInfoTextItem = GameObject.Instantiate(this.fadingInfoTextPrototype) as FadingInfoTextNGUI;
		if (fadingInfoTextItem != null) {
			// The clone is named after at most the first five characters, so "Hello world" gives
			// "fading_info_text_Hello"; shorter text is used whole.
			int textLen = Mathf.Min(text.Length, 5);
			fadingInfoTextItem.name = "fading_info_text_" + text.Substring(0, textLen);

			fadingInfoTextItem.gameObject.SetActive(true);
			fadingInfoTextItem.transform.parent = this.UiCamera.transform;
			// Local position and scale are copied after reparenting, because setting parent keeps
			// the world position; this places the clone where the prototype sits under the camera.
			fadingInfoTextItem.transform.localPosition = this.fadingInfoTextPrototype.transform.localPosition;
			fadingInfoTextItem.transform.localScale = this.fadingInfoTextPrototype.transform.localScale;
			
			fadingInfoTextItem.TextLine0 = text;
			fadingInfoTextItem.TextLine0Color = textColor;
		}
	}
	
}
