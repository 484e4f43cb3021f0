/*
 * Models a stackable item whose count in storageAmount rises by one per purchase and falls by one
 * per use. The subclass effect starts through OnEquip only when a unit was actually available. The
 * count is saved per identifier alongside the base item state, and the display text can come from
 * the current level of a linked upgradeable item.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class AbstractToyBoxItemConsumable : AbstractToyBoxItem
{
    public int storageAmount;

    public string upgradeableItemIdentifier;

    protected abstract void OnEquip();

    protected abstract void OnUnEqip();

    public AbstractToyBoxItemConsumable()
        : base(ToyBoxCategory.Consumables)
    {}

    /// <summary>
    /// Override to make use of the level config of the upgradableh item.
    /// </summary>
    public virtual string MainText {
        get {
            if (string.IsNullOrEmpty(upgradeableItemIdentifier))
            {
                return string.Empty;
            }

            return GetCurrentUpgradeLevelMainText(upgradeableItemIdentifier);
        }
    }

    public override void OnPurchased()
    {
        this.storageAmount++;
    }

    public override void Equip()
    {
        // Decrement first, then clamp. From 0 the count goes to -1, is reset to 0, and OnEquip is
        // skipped. From 2 it goes to 1 and the effect starts.
        this.storageAmount--;

        if (storageAmount < 0)
        {
            storageAmount = 0;
        }
        else
        {
            OnEquip();
        }
    }

    public override void UnEquip()
    {
        OnUnEqip();
    }

    public override void LoadFromDisk()
    {
        base.LoadFromDisk();
        storageAmount = EncryptedPlayerPrefs.GetInt("ToyBox.Item.Consumable.Storage." + identifier, 0);
    }

    public override void SaveToDisk()
    {
        base.SaveToDisk();
        EncryptedPlayerPrefs.SetInt("ToyBox.Item.Consumable.Storage." + identifier, storageAmount);
    }

    public override string ToString()
    {
        return base.ToString() + " - storage: " + storageAmount;
    }

    private string GetCurrentUpgradeLevelMainText(string upgradeableItemIdentifier)
    {
        // Looks the item up through the ToyBoxManager; an unknown identifier yields empty text
        // rather than null.
        AbstractToyBoxItemUpgradeable upgradeableItem =
            GameController.Instance.ToyBoxManager.GetUpgradeableItem(upgradeableItemIdentifier);
        if (upgradeableItem != null)
        {
            return upgradeableItem.CurrentUpgradeLevel.MainText;
        }

        return string.Empty;
    }
}
