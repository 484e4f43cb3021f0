/*
 * Unity component holding inspector-assigned references to item instances. Consumables and
 * Upgradeables build a new three-element list on every read, so callers can change the returned
 * list without affecting the holder, and an unassigned field shows up as a null entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToyBoxItemHolder : MonoBehaviour
{
    #region Consumables.

    public List<AbstractToyBoxItemConsumable> Consumables
    {
        get
        {
            return new List<AbstractToyBoxItemConsumable>() { coinMagnet, consumableForwardBoost, consumableShield };
        }
    }

    #endregion

    #region Upgradeables.

    public List<AbstractToyBoxItemUpgradeable> Upgradeables
    {
        get
        {
            return new List<AbstractToyBoxItemUpgradeable>() { upgradeableCoinMagnet, upgradeableForwardBoost, upgradeableShield };
        }
    }

    #endregion

    #region Item references

    public UIAtlas itemAtlas;

    public ToyBoxItemCoinMagnet coinMagnet;
    public ToyBoxItemForwardBoost consumableForwardBoost;
    public ToyBoxItemShield consumableShield;

    public ToyBoxItemUpgradeableCoinMagnet upgradeableCoinMagnet;
    public ToyBoxItemUpgradeableForwardBoost upgradeableForwardBoost;
    public ToyBoxItemUpgradeableShield upgradeableShield;

    /// <summary>
    /// Unlike the grouped properties above, these lists are public fields, so callers get the same
    /// list instance and changes to it are shared.
    /// </summary>
    public List<ToyBoxItemSkin> skins;
    public List<ToyBoxItemJetPack> jetPacks;
    public List<ToyBoxItemConsumableStorageFiller> consumableStorageFillers;
    public List<ToyBoxItemSkipMission> skipMissions;

    #endregion
}
