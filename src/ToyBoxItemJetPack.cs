/*
 * Upgradeable jet pack whose levels each carry rocket tank properties. It is not automatically
 * purchased, so its level rises only on purchases after the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ToyBoxItemJetPack : AbstractToyBoxItemUpgradeable
{
    public GameObject prefab;

    public List<ToyBoxItemUpgradeLevelJetPack> jetPackLevels = new List<ToyBoxItemUpgradeLevelJetPack>();

    public ToyBoxItemJetPack()
        : base(ToyBoxCategory.JetPacks, false, false)
    {}

    public RocketTankProperties RocketTankProperties
    {
        get
        {
            // An out-of-range level logs an error and yields default properties instead of
            // throwing.
            if (jetPackLevels.Count > CurrentLevel)
            {
                return jetPackLevels[CurrentLevel].rocketTankProperties;
            }

            log.Error(Logger.User.Welvetro, "Unable to retrieve rocket tank properties, current level is invalid or no upgrade levels defined");
            return new RocketTankProperties();
        }
    }

    public override bool IsPurchased
    {
        get { return base.IsPurchased; }
        // Costs are refreshed before the flag is stored.
        set { UpdateCosts(); base.IsPurchased = value; }
    }

    public override List<AbstractToyBoxItemUpgradeLevel> Levels
    {
        get
        {
            // Builds a new list on every read.
            return jetPackLevels.Cast<AbstractToyBoxItemUpgradeLevel>().ToList();
        }
    }

    public override void Equip()
    {
        // not needed
    }
}
