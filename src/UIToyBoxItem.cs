/*
 * Folded row view for one toy box item. Fill redraws the title, icon, price button, active flag
 * and purchase markers from the item, and an in-app purchase item shows a localized price instead
 * of a coin cost. Setting Unfolded switches the row's height, tint and open or closed indicator
 * and shows or hides goOpen. SelectionMarkerEnabled shows or hides goSelectionMarker, whose height
 * Unfolded keeps equal to the background's.
 */
using UnityEngine;
using System;

public class UIToyBoxItem : AbstractUIToyBoxItem {

    //Unfolded
    public GameObject goOpen;

    //Folded 
    public UISprite textureIcon;
    public UILabel labelTitle;
    
    public UILabel labelIndicatorOpen;
    public UILabel labelIndicatorClosed;
    
    public UISprite spriteButtonCurrency;
    public UILabel labelButtonAmount;

    public GameObject goActivatedMarker;

    public UISlicedSprite slicedSpriteBackground;
    /// <summary>
    /// Background tints for the two fold states; the Unfolded setter swaps between them.
    /// </summary>
    private static Color colorUnfolded = new Color(0.2784314f,0.3372549f,0.41960785f);
    private static Color colorFolded = new Color(0.25882354f,0.28627452f,0.32156864f);

    private bool unfolded;
    public bool Unfolded
    {
        get { return unfolded; }
        set
        {

            unfolded = value;
            SetLabelActive(labelIndicatorOpen,unfolded);
            SetLabelActive(labelIndicatorClosed,!unfolded);

            // Only y is changed, so the x and z scale set in the scene are kept. Folded rows are
            // 100 high and unfolded rows 200, for both the background and the selection marker.
            Vector3 currentScale = slicedSpriteBackground.transform.localScale;
            // goSelectionMarker is read here even while the marker is hidden, so it must be
            // assigned before Unfolded is set.
            Vector3 currentSelectionMarkerScale = goSelectionMarker.transform.localScale;

            if(unfolded)
            {
                currentScale.y = 200f;
                currentSelectionMarkerScale.y = 200f;

                slicedSpriteBackground.color = colorUnfolded;

            }else{
                currentScale.y = 100f;
                currentSelectionMarkerScale.y = 100f;

                slicedSpriteBackground.color = colorFolded;

            }
            slicedSpriteBackground.transform.localScale = currentScale;
            goSelectionMarker.transform.localScale = currentSelectionMarkerScale;

            //Unfolded
            goOpen.SetActive(unfolded);           

        }
       
    }

    //Selection marker
    public GameObject goSelectionMarker;
    private bool selectionMarkerEnabled;
    public bool SelectionMarkerEnabled
    {
        get { return selectionMarkerEnabled; }
        set
        {
            selectionMarkerEnabled = value;
            goSelectionMarker.SetActive(value);
        }
    }

    //Marker for purchase status
    public GameObject goMarkerPurchasedOn;
    public GameObject goMarkerPurchasedOff;

    /// <summary>
    /// Called on each ToyBoxItem assignment and each UpdateDisplay. Every widget is set explicitly
    /// in both branches, so a refill fully replaces what an earlier fill showed.
    /// </summary>
    protected override void Fill(AbstractToyBoxItem toyBoxItem)
    {
        if (toyBoxItem == null)
        {
            // A null item only logs an error, and the row keeps whatever it showed before.
            log.Error(Logger.User.Juergen, "toyBoxItem == null");
            return;
        }

        // Defaults come first: title, coin cost and locked icon. The branches below may overwrite
        // the amount text or swap the icon.
        labelTitle.text = Loca.Get(toyBoxItem.locaCodeTitle);
        labelButtonAmount.text = toyBoxItem.costs.ToString();
        textureIcon.atlas = GameController.Instance.ToyBoxManager.ItemAtlas;
        textureIcon.spriteName = toyBoxItem.spriteNameIconLocked;

        // Null for items that cannot be upgraded. It decides whether a purchased item still shows
        // a cost for its next upgrade.
        AbstractToyBoxItemUpgradeable upgradeableItem = toyBoxItem as AbstractToyBoxItemUpgradeable;
        //Buy
        if (toyBoxItem.Category == ToyBoxCategory.InAppPurchase)
        {
            //Hide Coin Icon
            NGUITools.SetActive(spriteButtonCurrency.gameObject, false);

            //Set Label Amount to IAP Price
            ToyBoxItemIAP iapItem = ToyBoxItem as ToyBoxItemIAP;
            // An InAppPurchase item that is not a ToyBoxItemIAP shows an empty slot, with neither
            // coin icon nor amount.
            if (iapItem != null)
            {
                //Display price of product
                NGUITools.SetActive(labelButtonAmount.gameObject, true);
                string price = Loca.Get(iapItem.Product.LocaCodePrice);
                labelButtonAmount.text = price;
            }
            else {

                //Display Empty Slot
                NGUITools.SetActive(labelButtonAmount.gameObject, false);
            }

        }
        else {

            //Hide Coin Icon and payment amount if purchased
            if (toyBoxItem.IsPurchased && ((upgradeableItem == null) || upgradeableItem.MaxLevelReached))
            {
                // Reached when the item is bought and is either not upgradeable or at max level.
                // The cost is hidden and the unlocked icon is shown; a bought upgradeable item
                // below max level skips this and keeps its cost and locked icon.
                NGUITools.SetActive(spriteButtonCurrency.gameObject, false);
                NGUITools.SetActive(labelButtonAmount.gameObject, false);
                textureIcon.spriteName = toyBoxItem.spriteNameIconUnlocked;
            }
            else
            {
                // Shown again here because an earlier Fill of this row may have hidden them.
                NGUITools.SetActive(spriteButtonCurrency.gameObject, true);
                NGUITools.SetActive(labelButtonAmount.gameObject, true);
            }
           
        }
        
        

     

       //Flags
        if (toyBoxItem.CurrentlyActiveInGame && (toyBoxItem.Category == ToyBoxCategory.JetPacks || toyBoxItem.Category == ToyBoxCategory.Skins))
            goActivatedMarker.SetActive(true);
        else
            goActivatedMarker.SetActive(false);

       //Purchased/not purchased
        switch (toyBoxItem.Category)
        {
            // Only skins and jet packs show the purchased on or off marker; every other category
            // hides both.
            case ToyBoxCategory.Skins:
            case ToyBoxCategory.JetPacks:
                goMarkerPurchasedOn.SetActive(toyBoxItem.IsPurchased);
                goMarkerPurchasedOff.SetActive(!toyBoxItem.IsPurchased);

              
                break;
            default:
                goMarkerPurchasedOn.SetActive(false);
                goMarkerPurchasedOff.SetActive(false);
                break;
        }


    }

	
}
