/*
 * Holds one consumable button's widgets and switches it into a highlighted mode: the highlight
 * object is shown, and the button's press scaling, press animation, storage labels, cost label and
 * currency sprite are all disabled.
 */
using UnityEngine;

public class ConsumableButtonElements : MonoBehaviour
{
	public string identifier;
	public UILabel labelStorageMultiplier;
	public UILabel labelStorageAmount;
	public UILabel labelCosts;
	public UISprite textureCurrency;

	public UIButtonScale buttonScale;
	public UIButtonPlayAnimation buttonPlayAnimation;

	public GameObject goButtonHighlight;
	
	public bool IsHighlighted
	{
		get { return this.goButtonHighlight.activeInHierarchy; }
		set
		{
			goButtonHighlight.SetActive(value);
			this.buttonScale.enabled = !value;
			this.buttonPlayAnimation.enabled = !value;
			labelStorageMultiplier.enabled = !value;
			labelStorageAmount.enabled = !value;
			labelCosts.enabled = !value;
			textureCurrency.enabled = !value;
		}
	}
}
