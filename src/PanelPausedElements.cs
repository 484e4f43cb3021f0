/*
 * On entry, shows the best previous flight floored to whole meters, e.g. 123.9 as 123m.
 */
using UnityEngine;

public class PanelPausedElements : AbstractPanelDeclarations
{
	public UILabel labelBestDistance;
	
	protected override void OnEnter(object onEnterParams)
	{
		labelBestDistance.text = Mathf.FloorToInt(GameController.Instance.GetMaxPreviousLongestFlight()).ToString() + "m";
	}
}
