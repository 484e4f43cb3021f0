/*
 * Shop entry that, when bought, adds amount units to the consumable named by consumableIdentifer;
 * for example, amount 3 raises that item's storage by three.
 */
using System;
using UnityEngine;

[Serializable]
public class ToyBoxItemConsumableStorageFiller : AbstractToyBoxItem
{
    public string consumableIdentifer;

    public int amount;

    public ToyBoxItemConsumableStorageFiller()
        : base(ToyBoxCategory.ConsumableStorageFillers)
    {}

    public override bool IsPurchased
    {
        // Always reported as unpurchased and inactive, so it can be bought again and is never
        // activated.
        get { return false; }
        set { base.IsPurchased = value; }
    }

    public override bool CurrentlyActiveInGame
    {
        get { return false; }
        set { base.CurrentlyActiveInGame = value; }
    }

    public override void Equip()
    {
    }

    public override void OnPurchased()
    {
        GameController.Instance.ToyBoxManager.AddAmountToConsumableItem(consumableIdentifer, amount);
    }
}
