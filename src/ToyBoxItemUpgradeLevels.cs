/*
 * Per-level data for the toy box upgrades. Equip copies a level's value onto the current
 * LevelController, and MainText builds the localised label for that level. The jet pack level
 * holds rocket tank properties, but its Equip does nothing and its text is fixed.
 */
using UnityEngine;

[System.Serializable]
public class ToyBoxItemUpgradeLevelCoinMagnet: AbstractToyBoxItemUpgradeLevel
{
	public AbstractCoinMagnetFollower.CoinFollowBehaviour followBehavior = AbstractCoinMagnetFollower.CoinFollowBehaviour.PowerupLowRange;	// default
	
	public override void Equip()
	{
		// Equip needs GameController to have a current LevelController.
		GameController.Instance.LevelController.CoinMagnetBehaviour = this.followBehavior;
	}
	
	public override string MainText
	{
		get
		{
			// The key ends in the enum name, e.g. PowerupLowRange gives
			// "ToyBox.Upgradeable.CoinMagnet.Level.PowerupLowRange", so each enum value needs its
			// own localisation entry.
			return Loca.Get("ToyBox.Upgradeable.CoinMagnet.Level."+this.followBehavior.ToString());
		}
	}
}

[System.Serializable]
public class ToyBoxItemUpgradeLevelForwardBoost: AbstractToyBoxItemUpgradeLevel
{
	public float boostDistance; 
	
	public override void Equip()
	{
		GameController.Instance.LevelController.ForwardBoostDistance = this.boostDistance;
	}
	
	public override string MainText
	{
		get
		{
			// The distance is passed as a format argument to the localised text, using
			// float.ToString, e.g. 2.5 becomes "2.5".
			return Loca.Get("ToyBox.Upgradeable.ForwardBoost.Level.BoostDistance", new string[] { this.boostDistance.ToString() });
		}
	}
}

[System.Serializable]
public class ToyBoxItemUpgradeLevelJetPack: AbstractToyBoxItemUpgradeLevel
{
	public RocketTankProperties rocketTankProperties;
	
	public override void Equip()
	{
	}
	
	public override string MainText
	{
		get
		{
			return "N/A";
		}
	}
}

[System.Serializable]
public class ToyBoxItemUpgradeLevelShield: AbstractToyBoxItemUpgradeLevel
{
	public float shieldActiveTime;
	
	public override void Equip()
	{    
		GameController.Instance.LevelController.ShieldActiveTime = this.shieldActiveTime;
	}
	
	public override string MainText
	{
		get
		{
			// Any active time above 9999 shows the permanent text instead of a number.
			if (this.shieldActiveTime > 9999f) {
				return Loca.Get("ToyBox.Upgradeable.Shield.Level.ActiveTime.Permanent");
			}
			return Loca.Get("ToyBox.Upgradeable.Shield.Level.ActiveTime", new string[] { this.shieldActiveTime.ToString() });
		}
	}
}
