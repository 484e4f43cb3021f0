/*
 * Consumable that switches the level controller's coin magnet flag on when used and off when
 * unequipped, after the base class's storage check.
 */
using System;
using UnityEngine;

[Serializable]
public class ToyBoxItemCoinMagnet : AbstractToyBoxItemConsumable
{
    public ToyBoxItemCoinMagnet()
        : base()
    {}

    protected override void OnEquip()
    {
        GameController.Instance.LevelController.IsCoinMagnetPowerupEnabled = true;
    }

    protected override void OnUnEqip()
    {
        GameController.Instance.LevelController.IsCoinMagnetPowerupEnabled = false;
    }
}
