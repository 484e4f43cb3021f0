/*
 * Models an item that advances through an ordered list of levels supplied by subclasses, tracking
 * the index in CurrentLevel and saving it per identifier. Each purchase advances the index, caches
 * the matching level, and sets costs and currency to the price of the next level, so the shop
 * shows what the following upgrade costs. Items built with automaticallyPurchased report
 * themselves purchased and active regardless of their stored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public abstract class AbstractToyBoxItemUpgradeable : AbstractToyBoxItem
{
    private AbstractToyBoxItemUpgradeLevel currentUpgradeLevel;

    public abstract List<AbstractToyBoxItemUpgradeLevel> Levels { get; }

    public AbstractToyBoxItemUpgradeable(ToyBoxCategory category, bool equipManually = false, bool automaticallyPurchased = true)
        : base(category, equipManually)
    {
        AutomaticallyPurchased = automaticallyPurchased;
    }
   
    protected static readonly Logger log = new Logger(typeof(AbstractToyBoxItemUpgradeable));


    public override bool IsPurchased
    {
        get
        {
            if (AutomaticallyPurchased)
            {
                return true;
            }

            return base.IsPurchased;
        }

        set { base.IsPurchased = value;}
    }

    public override bool CurrentlyActiveInGame
    {
        get
        {
            if (AutomaticallyPurchased)
            {
                return true;
            }

            return base.CurrentlyActiveInGame;
        }
        set { base.CurrentlyActiveInGame = value; }
    }

    public int CurrentLevel { get; protected set; }

    public AbstractToyBoxItemUpgradeLevel CurrentUpgradeLevel
    {
        get
        {
            if (currentUpgradeLevel == null)
            {
                // Resolved lazily and cached. An index past the end logs an error and returns
                // null.
                if (Levels != null && Levels.Count > CurrentLevel)
                {
                    currentUpgradeLevel = Levels[CurrentLevel];
                }
                else
                {
                    log.Error(Logger.User.Welvetro,
                              "Levels is null or currentLevel > available levels");
                }
            }
            return currentUpgradeLevel;
        }
        private set { currentUpgradeLevel = value; }
    }

    public bool MaxLevelReached
    {
        get
        {
            if(Levels == null)
                return true;
            // With three levels the last index is 2, so CurrentLevel 2 counts as maxed; a missing
            // list also counts as maxed.
            return CurrentLevel >= Levels.Count - 1;
        }
    }

    protected bool AutomaticallyPurchased { get; private set; }

    public override void OnPurchased()
    {
        if (Levels == null)
        {
            log.Error(Logger.User.Welvetro, "Cannot upgrade, Levels not set");
            return;
        }
        // Refuses when no next level exists, e.g. CurrentLevel 2 of three levels.
        if (Levels.Count <= CurrentLevel + 1)
        {
            log.Error(Logger.User.Welvetro, "Max level already reached");
            return;
        }

        // never increase level if it hasn't been purchased before
        if (IsPurchased)
        {
            // ToyBoxManager.PurchaseToyBoxItem sets IsPurchased only after calling OnPurchased, so
            // a first purchase keeps level 0. Items with AutomaticallyPurchased always count as
            // purchased and step up on every purchase.
            CurrentLevel += 1;
        }

        CurrentUpgradeLevel = Levels[CurrentLevel];

        UpdateCosts();
    }

    public override void Equip()
    {
        if (CurrentUpgradeLevel != null)
        {
            log.Debug(Logger.User.Welvetro, "Equiping level " + CurrentLevel);
            CurrentUpgradeLevel.Equip();

            UpdateCosts();
        }
        else
        {
            log.Error(Logger.User.Welvetro,
                      "Unable to equip, CurrentLevel is null");
        }
    }

    protected void UpdateCosts()
    {
        // At the top level costs drop to 0 while currency keeps its last value.
        if (Levels.Count > CurrentLevel + 1)
        {
            var nextLevel = Levels[CurrentLevel + 1];
            costs = nextLevel.costs;
            currency = nextLevel.currency;
        }
        else
        {
            costs = 0;
        }
    }

    public override void LoadFromDisk()
    {
        base.LoadFromDisk();
        CurrentLevel = EncryptedPlayerPrefs.GetInt("ToyBox.Item.Upgradeable.CurrentLevel." + identifier, 0);
        // Runs after loading so the price reflects the restored level rather than level 0.
        UpdateCosts();
    }

    public override void SaveToDisk()
    {
        base.SaveToDisk();
        EncryptedPlayerPrefs.SetInt("ToyBox.Item.Upgradeable.CurrentLevel." + identifier, CurrentLevel);
    }
}
