/*
 * Popup with a title, a text and an OK button, configured through SetContent with either an event
 * handler or a callback delegate. Unless autoDismiss is false, a coroutine dismisses it with Yes
 * after two seconds; the button also dismisses it with Yes.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class PopupOk : AbstractPopup
{
	private const float autoDismissDuration = 2.0f;

	public UILabel labelTitle;

	public UILabel labelText;

	public UILabel labelButtonOk;

	private float timeAtStart;

	public void SetContent(IPopupEventHandler popupEventHandler, string title, string text, bool autoDismiss = true)
	{
		SetBaseContent(popupEventHandler);

		if (labelTitle != null)
		{
			labelTitle.text = title;
		}

		if (labelText != null)
		{
			labelText.text = text;
		}

		if (labelButtonOk != null)
		{
			labelButtonOk.text = Loca.Get("Popup.Option.Ok");
		}

		if (autoDismiss)
		{
			// Real time is used so the two seconds pass even when Time.timeScale is 0.
			timeAtStart = Time.realtimeSinceStartup;
			StartCoroutine(DismissCoroutine());
		}
	}


	public void SetContent(PopupCallBackDelegate popupCallBackDelegate, string title, string text, bool autoDismiss = true)
	{
		SetBaseContent(popupCallBackDelegate);

		if (labelTitle != null)
		{
			labelTitle.text = title;
		}

		if (labelText != null)
		{
			labelText.text = text;
		}

		if (labelButtonOk != null)
		{
			labelButtonOk.text = Loca.Get("Popup.Option.Ok");
		}

		if (autoDismiss)
		{
			timeAtStart = Time.realtimeSinceStartup;
			StartCoroutine(DismissCoroutine());
		}
	}


	protected override void OnInitialize()
	{
	}


	public void OnButton(GameObject sender)
	{
		StopCoroutine("DismissCoroutine");
		DismissWithOption(PopupOption.Yes);
	}


	private IEnumerator DismissCoroutine()
	{
		log.Debug(Logger.User.Welvetro, "Starting popup timer...");
		// Polled once per frame; for example, a popup set at 10.0 s closes on the first frame at
		// or after 12.0 s.
		while (Time.realtimeSinceStartup - timeAtStart < autoDismissDuration)
		{
			yield return null;
		}
		log.Debug(Logger.User.Welvetro, "Auto-dismissing popup");
		DismissWithOption(PopupOption.Yes);
	}
}
