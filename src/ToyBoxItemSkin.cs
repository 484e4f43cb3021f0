/*
 * Cosmetic item holding a lemming material and a numeric legacy id; equipping it does nothing
 * itself.
 */
using System;
using UnityEngine;

[Serializable]
public class ToyBoxItemSkin : AbstractToyBoxItem
{
    public Material lemmingSkin;

    public int legacyMaterialId;

    public ToyBoxItemSkin()
        : base(ToyBoxCategory.Skins)
    {}

    public override void Equip()
    {
    }
}
