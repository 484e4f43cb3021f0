/*
 * Popup describing one star tier: SetContent loads the title and text through localization keys
 * built from the tier name and shows only that tier's image.
 */
using UnityEngine;



public class PopupStarsDescription : AbstractPopup
{
	public enum StarType
	{
		BRONZE,
		SILVER,
		GOLD
	}

	public UILabel labelTitle;
	
	public UILabel labelText;
	
	public UILabel labelButtonOk;

	public GameObject goBronze;

	public GameObject goSilver;

	public GameObject goGold;

	public void SetContent(PopupCallBackDelegate popupCallBackDelegate, StarType starType)
	{
		SetBaseContent(popupCallBackDelegate);

		// Keys end in the enum name, e.g. Popup.StarsDescription.Title.SILVER.
		labelTitle.text = Loca.Get("Popup.StarsDescription.Title." + starType.ToString());
		labelText.text = Loca.Get("Popup.StarsDescription.Text." + starType.ToString());
		labelButtonOk.text = Loca.Get("Popup.Option.Ok");

		// All three images are hidden first, so only the matching one is active after the switch.
		goBronze.SetActive(false);
		goSilver.SetActive(false);
		goGold.SetActive(false);
		
		switch (starType)
		{
			case StarType.BRONZE:
				goBronze.SetActive(true);
				break;

			case StarType.SILVER:
				goSilver.SetActive(true);
				break;

			case StarType.GOLD:
				goGold.SetActive(true);
				break;

			default:
				log.Error(Logger.User.Welvetro, "Unknown star type " + starType.ToString());
				break;
		}
	}


	protected override void OnInitialize()
	{
	}


	public void OnButton(GameObject sender)
	{
		DismissWithOption(PopupOption.Yes);
	}
}
