/*
 * Toggles the ghost, sound and music options from buttons, and reflects each with a label shown
 * only while that option is off. Each handler computes the new value, updates the label, then
 * writes the value to Options. Clicks are ignored while a popup is visible or when there is no
 * sender.
 */
using UnityEngine;

public class PanelOptionsIngameElements : AbstractPanelDeclarations
{
	public GameObject goToggleGhost;
	public UILabel labelToggleGhost;
	public UILabel labelToggleSound;
	public UILabel labelToggleMusic;
	
	protected override void OnEnter(object onEnterParams)
	{
		SetOptionsLabelState(labelToggleGhost, "OptionsMenu.Ghost", Options.IsGhostEnabled);
		SetOptionsLabelState(labelToggleSound, "OptionsMenu.Sound", Options.IsSoundEnabled);
		SetOptionsLabelState(labelToggleMusic, "OptionsMenu.Music", Options.IsMusicEnabled);
	}
	
	protected override void OnNGUIButton(GameObject sender)
	{
		// return if popup is visible
		if (AbstractPopup.PopupVisible)
		{
			return;
		}
		
		if (sender == null)
		{
			return;
		}

		switch (sender.name)
		{
			case "button_toggle_ghost":
			{
				bool newValue = !Options.IsGhostEnabled;
				this.SetOptionsLabelState(labelToggleGhost, "OptionsMenu.Ghost", newValue);
				Options.IsGhostEnabled = newValue;
				break;
			}
			
			case "button_toggle_sound":
			{
				bool newValue = !Options.IsSoundEnabled;
				this.SetOptionsLabelState(labelToggleSound, "OptionsMenu.Sound", newValue);
				Options.IsSoundEnabled = newValue;
				break;
			}
						
			case "button_toggle_music":
			{
				bool newValue = !Options.IsMusicEnabled;
				this.SetOptionsLabelState(labelToggleMusic, "OptionsMenu.Music", newValue);
				Options.IsMusicEnabled = newValue;
				break;
			}
		}
	}

	
	/// <summary>
	/// Shows the label when flag is false and hides it when true; a null label is skipped.
	/// </summary>
	private void SetOptionsLabelState(UILabel label, string locaCode, bool flag)
	{
		if (label != null)
		{
			label.gameObject.SetActive(!flag);
		}
	}
}
