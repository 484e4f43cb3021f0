/*
 * Consumable that turns the level controller's shield on when used and off when unequipped.
 */
using System;
using UnityEngine;

[Serializable]
public class ToyBoxItemShield : AbstractToyBoxItemConsumable
{
    public ToyBoxItemShield()
        : base()
    {}

    protected override void OnEquip()
    {
        GameController.Instance.LevelController.ShieldEnabled = true;
    }

    protected override void OnUnEqip()
    {
        GameController.Instance.LevelController.ShieldEnabled = false;
    }
}
