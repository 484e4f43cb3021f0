/*
 * Describes a real-money store product read from a JSON hashtable and wraps it as a toy box item
 * so it can be listed in the shop. The item copies amount, currency, texts and icon from the
 * product. ToyBoxManager rebuilds these items each time the product list download succeeds.
 */
using System;
using System.Collections;

public class ToyBoxIAPProduct
{
    public ToyBoxIAPProduct()
    {
    }

    public string ProductId { get; set; }

    public string ProductIdApple { get; set; }

    public string ProductIdGoogle { get; set; }

    public string ProductIdOUYA { get; set; }

    public ToyBoxCurrency Currency { get; set; }

    public int Amount { get; set; }

    public string LocaCodeTitle { get; set; }

    public string LocaCodeDescription { get; set; }

    public string LocaCodePrice { get; set; }

    public string SpriteNameIcon { get; set; }

    public void InitializeFromJSONHashtable(Hashtable hashtable)
    {
        ProductId = JSONTools.GetString(hashtable, "ProductId");
        ProductIdApple = JSONTools.GetString(hashtable, "ProductIdApple");
        ProductIdGoogle = JSONTools.GetString(hashtable, "ProductIdGoogle");
        ProductIdOUYA = JSONTools.GetString(hashtable, "ProductIdOUYA");

        try
        {
            // Any value that Enum.Parse rejects with an ArgumentException falls back to Coins
            // instead of aborting the load.
            Currency = (ToyBoxCurrency) Enum.Parse(typeof (ToyBoxCurrency), JSONTools.GetString(hashtable, "Currency"));
        }
        catch (ArgumentException)
        {
            Currency = ToyBoxCurrency.Coins;
        }

        Amount = JSONTools.GetInt(hashtable, "Amount", 0);

        LocaCodeTitle = JSONTools.GetString(hashtable, "LocaCode.Title");
        LocaCodeDescription = JSONTools.GetString(hashtable, "LocaCode.Description");
        LocaCodePrice = JSONTools.GetString(hashtable, "LocaCode.Price");
        SpriteNameIcon = JSONTools.GetString(hashtable, "SpriteNameIcon");
    }
}

public class ToyBoxItemIAP : AbstractToyBoxItem
{
    public ToyBoxItemIAP(ToyBoxIAPProduct product)
        : base(ToyBoxCategory.InAppPurchase)
    {
        Product = product;
        // costs and currency take the amount and currency the purchase grants, which
        // OnProductPurchased later credits to the bank account.
        costs = product.Amount;
        currency = product.Currency;
        locaCodeTitle = product.LocaCodeTitle;
        locaCodeDescription = product.LocaCodeDescription;
        spriteNameIconLocked = product.SpriteNameIcon;
        // The same sprite serves as both the locked and the unlocked icon.
        spriteNameIconUnlocked = product.SpriteNameIcon;
    }

    public ToyBoxIAPProduct Product { get; set; }

    public override void Equip()
    {
    }

    public override bool IsPurchased
    {
        // Always unpurchased and inactive, so the entry stays buyable and is never equipped.
        get { return false; }
        set { base.IsPurchased = value; }
    }

    public override bool CurrentlyActiveInGame
    {
        get { return false; }
        set { base.CurrentlyActiveInGame = value; }
    }
}
