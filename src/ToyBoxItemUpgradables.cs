/*
 * Defines three upgradeable toy box items: coin magnet, forward boost and shield. Each holds an
 * inspector-editable list of its concrete level type and exposes it through the base Levels
 * property. All three pass the Upgradeables category and true, true to the base constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class ToyBoxItemUpgradeableCoinMagnet: AbstractToyBoxItemUpgradeable
{
	public List<ToyBoxItemUpgradeLevelCoinMagnet> coinMagnetLevels = new List<ToyBoxItemUpgradeLevelCoinMagnet>();
	
	public ToyBoxItemUpgradeableCoinMagnet()
		: base(ToyBoxCategory.Upgradeables, true, true)
	{
	}

	public override List<AbstractToyBoxItemUpgradeLevel> Levels
	{
		get
		{
			// Cast and ToList build a new list on every read, so adding to or removing from the
			// returned list does not change coinMagnetLevels; the level objects themselves are
			// shared.
			return coinMagnetLevels.Cast<AbstractToyBoxItemUpgradeLevel>().ToList();
		}
	}
}

[System.Serializable]
public class ToyBoxItemUpgradeableForwardBoost: AbstractToyBoxItemUpgradeable
{
	public List<ToyBoxItemUpgradeLevelForwardBoost> forwardBoostLevels = new List<ToyBoxItemUpgradeLevelForwardBoost>();
	
	public ToyBoxItemUpgradeableForwardBoost()
		: base(ToyBoxCategory.Upgradeables, true, true)
	{
	}

	public override List<AbstractToyBoxItemUpgradeLevel> Levels
	{
		get
		{
			// As with the coin magnet, each read returns a fresh list over the same level objects.
			return forwardBoostLevels.Cast<AbstractToyBoxItemUpgradeLevel>().ToList();
		}
	}
}

[System.Serializable]
public class ToyBoxItemUpgradeableShield: AbstractToyBoxItemUpgradeable
{
	public List<ToyBoxItemUpgradeLevelShield> shieldLevels = new List<ToyBoxItemUpgradeLevelShield>();
	
	public ToyBoxItemUpgradeableShield()
		: base(ToyBoxCategory.Upgradeables, true, true)
	{
	}

	public override List<AbstractToyBoxItemUpgradeLevel> Levels
	{
		get
		{
			// Each read returns a fresh list, so edits must go to shieldLevels itself.
			return shieldLevels.Cast<AbstractToyBoxItemUpgradeLevel>().ToList();
		}
	}
}
