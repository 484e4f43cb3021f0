/*
 * Unfolded detail view of a toy box item with buy, activate and upgrade buttons. Fill localizes
 * the button titles by category, writes the description and picks which buttons show from purchase
 * state, active state and, for upgradeable items, the current level. OnMainButton acts on a press
 * by requesting an in-app purchase, activating the item or buying it with currency. It then
 * refills the view and calls ItemActivatedCallback. A purchase attempt sets TriggerParticleSystem,
 * so the refill can play a particle effect on a newly checked level box.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIToyBoxItemOpen : AbstractUIToyBoxItem
{
    public UILabel labelButtonActivateTitle;
    public UILabel labelButtonBuyTitle;
	public UILabel labelButtonUpgradeTitle;

    public UILabel labelDescription;
	public GameObject goButtonBackground;
	public GameObject goUpgradeLevels;


    /// <summary>
    /// One box per upgrade level; box i ends up checked when CurrentLevel is greater than i.
    /// </summary>
    public List<UICheckbox> checkBoxesUpgradeLevel;
	public delegate void ItemActivatedDelegate();

	public ItemActivatedDelegate ItemActivatedCallback { get; set; }
	/// <summary>
	/// Set by a purchase attempt in OnMainButton and cleared by SetButtonsActive once it meets the
	/// first newly checked level box.
	/// </summary>
	private bool TriggerParticleSystem { get; set; }

	protected override void Fill(AbstractToyBoxItem toyBoxItem) {

        //Localize buttons
        LocalizeButtonTitles(toyBoxItem);

        // Upgradeable items get a level-specific description and may show the upgrade button;
        // other items only choose between buy, activate or no button.
        AbstractToyBoxItemUpgradeable itemUpgradeable = toyBoxItem as AbstractToyBoxItemUpgradeable;

        if (itemUpgradeable != null)
        {
			
            if (itemUpgradeable.IsPurchased) {
                //Item purchased!

                if (itemUpgradeable.CurrentlyActiveInGame) {

                    //Item in use!
                    labelDescription.text = BuildDescription(toyBoxItem.locaCodeDescription + "." + itemUpgradeable.CurrentLevel.ToString(), toyBoxItem.DynamicDescription);

                    // At max level no button shows, but because the item is passed,
                    // SetButtonsActive still shows the level boxes and the button background.
                    if (itemUpgradeable.MaxLevelReached){
                        //Show no buttons
						SetButtonsActive(false,false,false,itemUpgradeable);
                    }else
					{
                        // Below max level only Upgrade shows, together with the level boxes.
                        SetButtonsActive(false,false,true,itemUpgradeable);
                    }

                } else {
                    //Other item installed, item not in use.
                    labelDescription.text = BuildDescription(toyBoxItem.locaCodeDescription, toyBoxItem.DynamicDescription);
					// Bought but another item is active: only Activate shows, and passing null
					// hides the level boxes.
					SetButtonsActive(false,true,false,null);
                }
            }else
			{
                //Item not purchased
                labelDescription.text = BuildDescription(toyBoxItem.locaCodeDescription, toyBoxItem.DynamicDescription);
                // Not bought yet: only Buy shows, and the level boxes stay hidden.
                SetButtonsActive(true,false,false,null);
            }

        }else
		{
            // Items that cannot be upgraded always use the plain description key, whatever their
            // state.
            labelDescription.text = BuildDescription(toyBoxItem.locaCodeDescription, toyBoxItem.DynamicDescription);

            if (toyBoxItem.IsPurchased) {
                if (toyBoxItem.CurrentlyActiveInGame) {
                    //Item in use!
                    SetButtonsActive(false,false,false,null);
                } else {
                    //not used
                    SetButtonsActive(false,true,false,null);
                }
            }else
			{
                //Item not purchased
                SetButtonsActive(true,false,false,null);
            }
        }
	}

    private void LocalizeButtonTitles(AbstractToyBoxItem toyBoxItem)
    {
        // Keys are built from the category name, so a skin uses ToyBox.Item.Button.Buy.Skins.
        labelButtonBuyTitle.text = Loca.Get("ToyBox.Item.Button.Buy." + toyBoxItem.Category.ToString());
        labelButtonActivateTitle.text = Loca.Get("ToyBox.Item.Button.Activate." + toyBoxItem.Category.ToString());
        labelButtonUpgradeTitle.text = Loca.Get("ToyBox.Item.Button.Upgrade." + toyBoxItem.Category.ToString());
    }

    /// <summary>
    /// Each flag shows or hides one button. The level boxes show only when an upgradeable item is
    /// passed, and the background shows with any button or with the level boxes.
    /// </summary>
    private void SetButtonsActive(bool buy,bool activate, bool upgrade,AbstractToyBoxItemUpgradeable upgradeable = null)
	{
		SetButtonActive(labelButtonBuyTitle,buy);
		SetButtonActive(labelButtonActivateTitle,activate);
		SetButtonActive(labelButtonUpgradeTitle,upgrade);

		//Upgradeable
		if(upgradeable != null)
		{
			goUpgradeLevels.SetActive(true);
			// Only the boxes above the current level are cleared, so the particle test below passes
			// on the box of a newly gained level.
			for (int i = upgradeable.CurrentLevel; i < checkBoxesUpgradeLevel.Count; i++) { checkBoxesUpgradeLevel[i].isChecked = false; }

			// Checks boxes 0 to CurrentLevel-1, bounded by the list size. For example,
			// CurrentLevel 3 with 5 boxes checks 0, 1 and 2 and leaves 3 and 4 cleared by the loop
			// above; a level of 7 checks all 5.
			int index = 0;
			for(int x = upgradeable.CurrentLevel; x > 0 && index < checkBoxesUpgradeLevel.Count; x--)
			{
			    // A box below the current level that is still unchecked was gained since the last
			    // fill. If a purchase set the flag, that box's child particle system plays once.
			    if ((!checkBoxesUpgradeLevel[index].isChecked) && TriggerParticleSystem)
			    {
			        var particleSystem = checkBoxesUpgradeLevel[index].GetComponentInChildren<ParticleSystem>();
			        if (particleSystem != null)
			        {
			            particleSystem.Play();                        
			        }
			        // Cleared even when the box has no particle system, so at most one box per
			        // purchase plays an effect.
			        TriggerParticleSystem = false;
			    }
				checkBoxesUpgradeLevel[index].isChecked = true;
				index ++;
			}
		}else
		{
			goUpgradeLevels.SetActive(false);
		}

		// The background shows whenever a button shows, or for an upgradeable item with no button
		// (at max level), so the level boxes keep their backdrop.
		if(buy || activate || upgrade)
		{
			goButtonBackground.SetActive(true);
		}else
		{
            if(upgradeable != null)
            {
                goUpgradeLevels.SetActive(true);
                goButtonBackground.SetActive(true);
            }
            else
            {
                goButtonBackground.SetActive(false);
            }
		}
	}



    /// <summary>
    /// Forwards to OnMainButton.
    /// </summary>
    public void OnButton()
    {
        OnMainButton();
    }

    public void OnMainButton() {

        //Don't allow to purchase something right now when a popup is still visible
        if (AbstractPopup.PopupVisible)
        {
            // Presses are ignored while any popup is visible, so a new purchase or activation
            // cannot start on top of one.
            log.Warn(Logger.User.Juergen, "A popup is still visible. Cannot activate/buy item right now. Wait for the current popup to vanish first.");
            return;
        }


        //Buy
        if (ToyBoxItem.Category == ToyBoxCategory.InAppPurchase)
        {
            // An InAppPurchase item must be a ToyBoxItemIAP; anything else only logs an error and
            // falls through to the refill.
            ToyBoxItemIAP item = ToyBoxItem as ToyBoxItemIAP;
            if (item != null)
            {
                log.Info(Logger.User.Rainer, "Purchasing product " + item.Product.ProductId);
                GameController.Instance.ToyBoxManager.PurchaseIAPProduct(item.Product);
            }
            else
            {
                log.Error(Logger.User.Rainer, "Implementation error - item is in category InAppPurchase, but is not a subclass of ToyBoxItemIAP");
            }
        }
        else {
            
            //Activate
            if (ToyBoxItem.IsPurchased && !ToyBoxItem.CurrentlyActiveInGame)
            {
                //Activate
                AudioController.Play("sound_item_activated");
                // Activation is looked up by category and identifier, then confirmed by a message
                // popup with no handler.
                GameController.Instance.ToyBoxManager.ActivateToyBoxItem(ToyBoxItem.Category, ToyBoxItem.identifier);
                GameController.Instance.PopupHelper.ShowPopupToyboxMessage(null, Loca.Get("ToyBox.Item.Activated.Title") + "\n" + Loca.Get("ToyBox.Item.Activated.Text"));

            }
            else
            {



                //Buy
                if (!GameController.Instance.ToyBoxManager.PurchaseToyBoxItem(ToyBoxItem.Category, ToyBoxItem.identifier))
                {
                    // A false result from PurchaseToyBoxItem shows the failure popup naming the
                    // currency through the key Currency. followed by the item's currency name.
                    GameController.Instance.PopupHelper.ShowPopupToyboxMessage(null, Loca.Get("ToyBox.Item.Purchase.Failed.Title") + "\n" + Loca.Get("ToyBox.Item.Purchase.Failed.Text",Loca.Get("Currency."+ToyBoxItem.currency.ToString())));
                }else {
                    AudioController.Play("sound_item_bought");
                    GameController.Instance.PopupHelper.ShowPopupToyboxMessage(null, Loca.Get("ToyBox.Item.Purchase.Success.Title") + "\n" + Loca.Get("ToyBox.Item.Purchase.Success.Text"));
                }
                // Set after every purchase attempt, whether it succeeded or not, so the Fill below
                // can play the effect on a newly gained level box.
                TriggerParticleSystem = true;
            }
        }

        // Refills the view first, so buttons, description and level boxes show the new state
        // before the callback runs.
        Fill(ToyBoxItem);


		//in case premium is bought
		if(ItemActivatedCallback != null)
		{
			// Runs after every handled press, including in-app purchase requests and failed
			// purchases, but not after the early return for a visible popup.
			ItemActivatedCallback();
		}
	}



    /// <summary>
    /// Looks up the description key, giving Loca.Get the dynamic part as a second argument.
    /// </summary>
    private static string BuildDescription(string locaCode,string dynamicPart)
    {
        return (Loca.Get(locaCode, dynamicPart));
    }

	
    
}
