/*
 * Consumable that enables the level controller's forward boost when used and disables it when
 * unequipped.
 */
using System;
using UnityEngine;

[Serializable]
public class ToyBoxItemForwardBoost : AbstractToyBoxItemConsumable
{
    public ToyBoxItemForwardBoost()
        : base()
    {}

    protected override void OnEquip()
    {
        GameController.Instance.LevelController.ForwardBoostEnabled = true;
    }

    protected override void OnUnEqip()
    {
        GameController.Instance.LevelController.ForwardBoostEnabled = false;
    }
}
