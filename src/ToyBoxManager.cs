using System;
using System.Collections.Generic;
using ClockStone;
using UnityEngine;

using ClockStone.InAppStore;

/// <summary>
/// The ToyBoxManager holds all available ToyBox Items. Access them via their identifier or their state.
/// </summary>
public class ToyBoxManager : IWebserviceResponseHandler<WSResponseIAPProducts>
{
    private static readonly Logger log = new Logger(typeof (ToyBoxManager));

    /// <summary>
    /// Contains all possible ToyBoxItems
    /// </summary>
    public Dictionary<ToyBoxCategory, List<AbstractToyBoxItem>> ToyBoxItems { get; set; }

    /// <summary>
    /// Indicates if the list of the In-App products has been successfully downloaded
    /// </summary>
    public bool IAPProductsReady { get; private set; }

    /// <summary>
    /// List of In-App products to show in Toy Box.
    /// </summary>
    private List<ToyBoxIAPProduct> iapProducts = new List<ToyBoxIAPProduct>();

    private InAppManager inAppManager = new InAppManager();

    private InAppManager InAppManager
    {
        get { return inAppManager; }
    }

    public List<ToyBoxIAPProduct> IAPProducts
    {
        get { return iapProducts; }
        set { iapProducts = value; }
    }

    public UIAtlas ItemAtlas { get; private set; }

    /// <summary>
    /// Order matters: items are loaded and defaults activated before EquipAll, so equipping sees
    /// the persisted active state.
    /// </summary>
    public ToyBoxManager(ToyBoxItemHolder toyBoxItemHolder)
    {
        PopulateCategories(toyBoxItemHolder);
        EquipAll();

        // The product request is sent asynchronously; IAPProductsReady stays false until
        // OnWebserviceResponse runs.
        RequestIAPProducts();
    }

    public void RequestIAPProducts()
    {
        Webservices.Instance.SendRequest<WSResponseIAPProducts>(new WSRequestIAPProducts(), this);
    }

    /// <summary>
    /// Used on creation. Adds reference to the given toyBoxItemHolder and instantiates all items known at compile
    /// time. Also loads the player asset from disk. For each category, if no item is currently activated, the default
    /// item will be activated.
    /// </summary>
    private void PopulateCategories(ToyBoxItemHolder toyBoxItemHolder)
    {
        log.Debug(Logger.User.Welvetro, "Populating toy box items");

        ItemAtlas = toyBoxItemHolder.itemAtlas;

        ToyBoxItems = new Dictionary<ToyBoxCategory, List<AbstractToyBoxItem>>();
        // Every enum value gets an empty list so later indexing by category never throws
        // KeyNotFoundException, even for categories with no items such as InAppPurchase before
        // products arrive.
        foreach (ToyBoxCategory category in Enum.GetValues(typeof (ToyBoxCategory)))
        {
            ToyBoxItems[category] = new List<AbstractToyBoxItem>();
        }

        // add all known items to their category
        toyBoxItemHolder.skins.ForEach(delegate(ToyBoxItemSkin skin) { ToyBoxItems[ToyBoxCategory.Skins].Add(skin); });
        toyBoxItemHolder.Consumables.ForEach(
            delegate(AbstractToyBoxItemConsumable consumable) { ToyBoxItems[ToyBoxCategory.Consumables].Add(consumable); });
        toyBoxItemHolder.jetPacks.ForEach(
            delegate(ToyBoxItemJetPack jetPack) { ToyBoxItems[ToyBoxCategory.JetPacks].Add(jetPack); });
        toyBoxItemHolder.Upgradeables.ForEach(
            delegate(AbstractToyBoxItemUpgradeable upgradeable)
                { ToyBoxItems[ToyBoxCategory.Upgradeables].Add(upgradeable); });
        toyBoxItemHolder.consumableStorageFillers.ForEach(
            delegate(ToyBoxItemConsumableStorageFiller filler)
                { ToyBoxItems[ToyBoxCategory.ConsumableStorageFillers].Add(filler); });
        toyBoxItemHolder.skipMissions.ForEach(
            delegate(ToyBoxItemSkipMission skipMission)
                { ToyBoxItems[ToyBoxCategory.Goodies].Add(skipMission); });

        LoadPlayerItems();
    }

    /// <summary>
    /// Used on creation. Loads all ToyBoxItems from disk. Also checks if the default item is activated in every
    /// category. If not, activate the default item. After that the default item will be saved.
    /// </summary>
    private void LoadPlayerItems()
    {
        log.Debug(Logger.User.Welvetro, "Loading toy box items for current player");

        // Each item's saved state is loaded before the default check, so activeItemFound reflects
        // disk state.
        foreach (ToyBoxCategory category in ToyBoxItems.Keys)
        {
            var toyBoxItemsForCategory = ToyBoxItems[category];

            bool activeItemFound = false;
            foreach (var item in toyBoxItemsForCategory)
            {
                item.LoadFromDisk();
                if (item.IsPurchased)
                {
                    log.Debug(Logger.User.Welvetro, "Item is purchased: " + item.identifier);

                    if (item.CurrentlyActiveInGame)
                    {
                        log.Debug(Logger.User.Welvetro, "Item is currently active in the game: " + item.identifier);
                        activeItemFound = true;
                    }
                }
                else
                {
                    // An unpurchased item can never stay active, even if disk says so.
                    item.CurrentlyActiveInGame = false;
                }
            }

            // Multi-activation categories may legitimately have nothing active, so they get no
            // default.
            if (!activeItemFound && !ToyBoxCategoryHelper.IsMultiActivationCategory(category))
            {
                log.Info(Logger.User.Welvetro,
                         "There is no item activated in category " + category.ToString() + ", activating the default item");
                var defaultItem = toyBoxItemsForCategory.Find(delegate(AbstractToyBoxItem item)
                        { return item.isDefault == true; });
                if (defaultItem != null)
                {
                    log.Info(Logger.User.Welvetro,
                             "Activating the default item with identifier " + defaultItem.identifier +
                             " in category " + category.ToString());
                    // The default item is granted for free so ActivateToyBoxItem and equipping
                    // treat it as owned.
                    defaultItem.IsPurchased = true;
                    defaultItem.CurrentlyActiveInGame = true;
                    // Only the default item is saved: items of later categories are not loaded
                    // yet, and saving them would overwrite their saved state.
                    defaultItem.SaveToDisk();
                }
                else
                {
                    log.Fatal(Logger.User.Welvetro,
                              "There is no default item specified for category " + category.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Equips all ToyBox items marked as currently active for the player NOT equipping manually.
    /// Indirectly called on creation.
    /// </summary>
    public void EquipAll()
    {
        foreach (List<AbstractToyBoxItem> toyBoxItems in ToyBoxItems.Values)
        {
            toyBoxItems.ForEach(delegate(AbstractToyBoxItem item)
                {
                    // Items with EquipManually are left for the caller to equip at the right
                    // moment.
                    if(item.CurrentlyActiveInGame && !item.EquipManually)
                        item.Equip();
                });
        }
    }

    /// <summary>
    /// Saves all items. Update this method if multi storages are used.
    /// </summary>
    private void SavePlayerItems()
    {
        foreach (List<AbstractToyBoxItem> toyBoxItems in ToyBoxItems.Values)
        {
            toyBoxItems.ForEach(delegate(AbstractToyBoxItem item) { item.SaveToDisk(); });
        }
    }

    /// <summary>
    /// Tries to return the activated ToyBox item of the given category. Must not be called on MultiActiviation
    /// categories!e Find out about stacked activation categories with ToyBoxCategoryHelper.IsMultiActivationCategory(...).
    /// </summary>
    /// <param name="toyBoxCategory">Category to retrieve the item from</param>
    /// <returns>The currently activated item or null if none was found in the given category.</returns>
    public T GetCurrentlyActivatedToyBoxItem<T>(ToyBoxCategory toyBoxCategory) where T:AbstractToyBoxItem
    {
        // A single item cannot represent several active items, so multi-activation categories are
        // rejected.
        if (ToyBoxCategoryHelper.IsMultiActivationCategory(toyBoxCategory))
        {
            log.Error(Logger.User.Welvetro,
                      "You must not call GetCurrentlyActivatedToyBoxItem on the multi activation category " + toyBoxCategory.ToString());
            return default(T);
        }
        try
        {
            // Find returns the first active item; with the single-activation rule there is at most
            // one. The cast yields null if it is not a T.
            return ToyBoxItems[toyBoxCategory].Find(delegate(AbstractToyBoxItem item)
                {
                    return item.CurrentlyActiveInGame;
                }) as T;
        }
        catch (ArgumentNullException)
        {
            log.Error(Logger.User.Welvetro, "There is no currently no item activated in category " + toyBoxCategory.ToString());
            return default(T);
        }
    }

    /// <summary>
    /// Like GetCurrentlyActivatedToyBoxItem(...) but for categories with Multi-Activation.
    /// </summary>
    /// <param name="toyBoxCategory">Category to retrieve the currently activated items from.</param>
    /// <returns>All currently activated items or an empty list if none was found in the given category.</returns>
    public List<T> GetCurrentlyActivatedToyBoxItems<T>(ToyBoxCategory toyBoxCategory) where T : AbstractToyBoxItem
    {
        if (!ToyBoxCategoryHelper.IsMultiActivationCategory(toyBoxCategory))
        {
            log.Error(Logger.User.Welvetro,
                      "You must not call GetCurrentlyActivatedToyBoxItem on the single activation categories " + toyBoxCategory.ToString());
            return null;
        }
        try
        {
            // The "is T" filter drops active items of other types so the cast in ConvertAll cannot
            // fail.
            return ToyBoxItems[toyBoxCategory].FindAll(delegate(AbstractToyBoxItem item)
            {
                return item.CurrentlyActiveInGame && item is T;
            }).ConvertAll(delegate(AbstractToyBoxItem item) { return (T) item; });
        }
        catch (ArgumentNullException)
        {
            log.Debug(Logger.User.Welvetro, "There is currently no item activated in the category " + toyBoxCategory.ToString());
            return new List<T>();
        }   
    }

    /// <summary>
    /// Returns a list with all items in a category.
    /// </summary>
    public List<T> GetAllItemsForCategory<T>(ToyBoxCategory toyBoxCategory) where T : AbstractToyBoxItem
    {
        // The "as" cast only succeeds when T is AbstractToyBoxItem itself; otherwise items not of
        // type T become null entries in the copy.
        return ToyBoxItems[toyBoxCategory] as List<T> ??
               ToyBoxItems[toyBoxCategory].ConvertAll(delegate(AbstractToyBoxItem item) { return item as T; });
    }

    /// <summary>
    /// Randomly selects a consumable item.
    /// </summary>
    /// <returns>A consumable item or null.</returns>
    public AbstractToyBoxItemConsumable GetRandomConsumable()
    {
        List<AbstractToyBoxItem> allConsumables = ToyBoxItems[ToyBoxCategory.Consumables];
        if(allConsumables != null)
        {
            if (allConsumables.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so the index stays within
                // 0..Count-1.
                AbstractToyBoxItemConsumable randomConsumable = allConsumables[UnityEngine.Random.Range(0, allConsumables.Count)] as AbstractToyBoxItemConsumable;
                if (randomConsumable == null)
                {
                    log.Error(Logger.User.Fendario, "randomConsumable == null. Failed to cast item to consumable. Returning null.");
                }
                return randomConsumable;
            }
            else
            {
                log.Error(Logger.User.Fendario, "List of consumables is empty. Returning null.");
            }
        }
        else
        {
            log.Error(Logger.User.Fendario, "allConsumables == null. Returning null.");
        }

        return null;
    }

    /// <summary>
    /// Tries to purchase the toy box item of the given category with the given identifier.
    /// If it fails because of insufficient funds, false will be returned.
    /// Calls reportEvents for each purchase.
    /// </summary>
    /// <returns>False if one of the following checks failed (in this order):
    /// Category and identifier are valid, player has enough money. Otherwise true.</returns>
    public bool PurchaseToyBoxItem(ToyBoxCategory toyBoxCategory, string identifier)
    {
        try
        {
            AbstractToyBoxItem toyBoxItem = ToyBoxItems[toyBoxCategory].Find(delegate(AbstractToyBoxItem item)
                {
                    return item.identifier == identifier;
                });
            if (toyBoxItem != null)
            {
                BankAccount playerBankAccount = GameController.Instance.BankAccount;

                // Consume is expected to charge nothing and return false when funds are short, so
                // no state changes on failure.
                if (!playerBankAccount.Consume(toyBoxItem.currency, toyBoxItem.costs))
                {
                    return false;
                }

                // OnPurchased runs before IsPurchased is set; upgradeables rely on this so the
                // first purchase sets level 0 instead of raising the level.
                toyBoxItem.OnPurchased();
                toyBoxItem.IsPurchased = true;

                GameController.Instance.GameStatsController.ReportEvent(new ToyBoxItemPurchasedEvent(toyBoxItem.Category, toyBoxItem.identifier, toyBoxItem.costs));

                SavePlayerItems();
                return true;
            }
            else
            {
                log.Error(Logger.User.Welvetro,
                          "Toy box item not found, identifier or category may be wrong: " + toyBoxCategory.ToString() + " - " +
                          identifier);
                return false;
            }
        }
        catch (ArgumentNullException)
        {
            log.Error(Logger.User.Welvetro,
                      "Toy box item not found, identifier/category may be wrong: " + toyBoxCategory.ToString() + " - " + identifier);
            return false;
        }
    }

    /// <summary>
    /// Tries to set the toy box item with the given identifier of the given toyBoxCategory as the new activated item
    /// for this category. If it is already the activated item, nothing will be done and true will be returned.
    /// </summary>
    /// <returns>False, if one of the following checks fail: Item is purchased, category and identifier are valid.
    /// Otherwise true.</returns>
    public bool ActivateToyBoxItem(ToyBoxCategory toyBoxCategory, string identifier)
    {
        if (toyBoxCategory == ToyBoxCategory.Consumables)
        {
            // Consumables are used once through ConsumeItem, which decrements storage instead of
            // toggling active state.
            log.Error(Logger.User.Welvetro, "Cannot activate a consumable, use CosumeItem() instead");
            return false;
        }

        try
        {
            AbstractToyBoxItem toyBoxItem = ToyBoxItems[toyBoxCategory].Find(delegate(AbstractToyBoxItem item)
                {
                    return item.identifier == identifier;
                });
            if (toyBoxItem != null)
            {
                if (toyBoxItem.IsPurchased)
                {
                    if (!ToyBoxCategoryHelper.IsMultiActivationCategory(toyBoxCategory))
                    {
                        // first unequip all other items in this category
                        ToyBoxItems[toyBoxCategory].ForEach(delegate(AbstractToyBoxItem item)
                            {
                                if (item.CurrentlyActiveInGame)
                                {
                                    item.UnEquip();
                                    item.CurrentlyActiveInGame = false;
                                }
                            });
                    }

                    // Re-activating the already active item also passes through here, so Equip is
                    // called again.
                    toyBoxItem.CurrentlyActiveInGame = true;
                    toyBoxItem.Equip();

                    // report the activation as game event for usage statistics
                    GameStatsManager.Instance.AddEvent("ToyBoxItem.Activated." + identifier, -1);

                    SavePlayerItems();
                    return true;
                }
                else
                {
                    log.Error(Logger.User.Welvetro,
                              "Cannot activate toy box item - not purchased: " + toyBoxCategory.ToString() + " - " +
                              identifier);
                    return false;
                }
            }
            else
            {
                log.Error(Logger.User.Welvetro,
                          "Cannot activate toy box item - not found, identifier or category may be wrong: " + toyBoxCategory.ToString() +
                          " - " + identifier);
                return false;
            }
        }
        catch (ArgumentNullException)
        {
            log.Error(Logger.User.Welvetro,
                      "Cannot activate toy box item - not found, identifier/category may be wrong: " + toyBoxCategory.ToString() + " - " +
                      identifier);
            return false;
        }
    }

    /// <summary>
    /// Consumes the consumable item by the given identifier.
    /// In case of no in-game supplies left, the item will be purchased.
    /// In case the wallet cannot cover the costs, false will be returned.
    /// </summary>
    public bool ConsumeItem(string identifierOfConsumable)
    {
        List<AbstractToyBoxItem> allConsumables = ToyBoxItems[ToyBoxCategory.Consumables];

        AbstractToyBoxItem toyBoxItem = allConsumables.Find(delegate(AbstractToyBoxItem item)
            {
                return item.identifier == identifierOfConsumable;
            });

        if (toyBoxItem != null)
        {
            AbstractToyBoxItemConsumable consumableItem = toyBoxItem as AbstractToyBoxItemConsumable;
            if (consumableItem != null)
            {
                BankAccount playerBankAccount = GameController.Instance.BankAccount;
                int availableMoney = playerBankAccount.GetAmount(consumableItem.currency);

                // Storage is used first; money is only needed when storage is empty.
                if (consumableItem.storageAmount > 0 || availableMoney >= consumableItem.costs)
                {
                    if (consumableItem.storageAmount <= 0)
                    {
                        // buy and consume the item instantly
                        playerBankAccount.Consume(consumableItem.currency, consumableItem.costs);
                        consumableItem.OnPurchased();
                        GameStatsManager.Instance.AddEvent("ToyBox.Consumable.Purchased." + consumableItem.identifier,
                                                           consumableItem.costs);
                    }

                    log.Info(Logger.User.Welvetro, "Consuming item with identifier " + consumableItem.identifier);

                    consumableItem.Equip();

                    SavePlayerItems();

                    GameStatsManager.Instance.AddEvent("ToyBox.Consumable.Consumed." + consumableItem.identifier, 1);

                    return true;
                }
                else
                {
                    log.Info(Logger.User.Welvetro,
                             "No more consumables of identifier " + identifierOfConsumable + " or not enough " +
                             consumableItem.currency.ToString() + " to purchase");
                    return false;
                }
            }
            else
            {
                log.Error(Logger.User.Welvetro,
                          "Implementation error: Consumable item must be a sub class of AbstractToyBoxItemConsumable");
                return false;
            }
        }

        log.Error(Logger.User.Welvetro, "Consumable with identifier " + identifierOfConsumable + " not found");
        return false;
    }

    /// <summary>
    /// Retrieves the storageAmount of a consumable item (e.g. forward boost).
    /// </summary>
    /// <param name="identifier">Identifier of the consumable</param>
    /// <returns>Int storageAmount of consumable item or 0 if item or could not be found.</returns>
    public int GetStorageAmountForConsumableItem(string identifier)
    {
        List<AbstractToyBoxItem> allConsumables = ToyBoxItems[ToyBoxCategory.Consumables];

        AbstractToyBoxItem toyBoxItem = allConsumables.Find(delegate(AbstractToyBoxItem item)
            {
                return item.identifier == identifier;
            });

        if (toyBoxItem != null)
        {
            AbstractToyBoxItemConsumable consumableItem = toyBoxItem as AbstractToyBoxItemConsumable;
            if (consumableItem != null)
            {
                return consumableItem.storageAmount;
            }
            else
            {
                log.Error(Logger.User.Welvetro,
                          "Implementation error: Consumable item must be a sub class of AbstractToyBoxItemConsumable. Returning 0");
                return 0;
            }
        }

        log.Error(Logger.User.Welvetro, "Consumable with identifier " + identifier + " not found, returning 0");
        return 0;
    }

    /// <summary>
    /// Adds a (default:1) amount of a consumable item to its storage.
    /// </summary>
    /// <param name="identifier">Identifier of the consumable</param>
    /// <param name="amount">Number of times to add the item to its storage</param>
    public void AddAmountToConsumableItem(string identifier, int amount = 1)
    {
        List<AbstractToyBoxItem> allConsumables = ToyBoxItems[ToyBoxCategory.Consumables];

        AbstractToyBoxItem toyBoxItem = allConsumables.Find(delegate(AbstractToyBoxItem item)
            {
                return item.identifier == identifier;
            });

        if (toyBoxItem != null)
        {
            AbstractToyBoxItemConsumable consumableItem = toyBoxItem as AbstractToyBoxItemConsumable;
            if (consumableItem != null)
            {
                // Each call to OnPurchased adds one, so amount 3 raises storage by 3. Zero or
                // negative amounts add nothing but still log and save.
                for (int i = 0; i < amount; i++)
                {
                    consumableItem.OnPurchased();
                }

                GameStatsManager.Instance.AddEvent("ToyBox.Consumable.Storage." + identifier, amount);

                SavePlayerItems();
            }
            else
            {
                log.Error(Logger.User.Welvetro,
                          "Implementation error: Consumable item must be a sub class of AbstractToyBoxItemConsumable. Returning 0");
            }
        }
        else
        {
            log.Error(Logger.User.Welvetro, "Consumable with identifier " + identifier + " not found, returning 0");
        }
    }

    public AbstractToyBoxItemConsumable GetConsumableItem(string identifier)
    {
        List<AbstractToyBoxItem> allConsumables = ToyBoxItems[ToyBoxCategory.Consumables];

        AbstractToyBoxItem toyBoxItem =
            allConsumables.Find(delegate(AbstractToyBoxItem item) { return item.identifier == identifier; });

        if (toyBoxItem != null)
        {
            AbstractToyBoxItemConsumable consumableItem = toyBoxItem as AbstractToyBoxItemConsumable;
            if (consumableItem != null)
            {
                return consumableItem;
            }
            else
            {
                log.Error(Logger.User.Welvetro,
                          "Implementation error: Consumable item must be a sub class of AbstractToyBoxItemConsumable. Returning null");
                return null;
            }
        }

        log.Error(Logger.User.Welvetro, "Consumable with identifier " + identifier + " not found, returning null");
        return null;
    }

    public AbstractToyBoxItemUpgradeable GetUpgradeableItem(string identifier)
    {
        List<AbstractToyBoxItem> allUpgradeables = ToyBoxItems[ToyBoxCategory.Upgradeables];

        AbstractToyBoxItem toyBoxItem =
            allUpgradeables.Find(delegate(AbstractToyBoxItem item) { return item.identifier == identifier; });

        if (toyBoxItem != null)
        {
            AbstractToyBoxItemUpgradeable upgradeableItem = toyBoxItem as AbstractToyBoxItemUpgradeable;
            if (upgradeableItem != null)
            {
                return upgradeableItem;
            }
            else
            {
                log.Error(Logger.User.Welvetro,
                          "Implementation error: Consumable item must be a sub class of AbstractToyBoxItemUpgradeable. Returning null");
                return null;
            }
        }

        log.Error(Logger.User.Welvetro, "Upgradeable with identifier " + identifier + " not found, returning null");
        return null;
    }

    #region IAP

    public void PurchaseIAPProduct(ToyBoxIAPProduct toyBoxIAPProduct)
    {
        log.Info(Logger.User.Welvetro, "Starting purchase of product " + toyBoxIAPProduct.ProductId);
        InAppManager.PurchaseProduct(toyBoxIAPProduct.ProductId);
    }

    public void OnProductPurchased(string productId)
    {
        // Only products from the last webservice response are credited; a purchase completing
        // before that response arrives is not credited.
        ToyBoxIAPProduct product = IAPProducts.Find(delegate(ToyBoxIAPProduct item) { return item.ProductId == productId; });
        if (product != null)
        {
            log.Info(Logger.User.Welvetro, "Collecting " + product.Amount + " " + product.Currency.ToString());

            GameController.Instance.BankAccount.Collect(product.Currency, product.Amount);
            GameStatsManager.Instance.AddEvent("ToyBox.IAP.Purchased." + productId, product.Amount);

            GameController.Instance.PopupHelper.ShowPopupToyboxMessage(null, Loca.Get("ToyBox.IAP.Purchased.Title") + "\n" + Loca.Get("ToyBox.IAP.Purchased.Text"));
        }
        else
        {
            log.Error(Logger.User.Welvetro,
                      "No toy box IAP product known with product id " + productId);
        }
    }

    /// <summary>
    /// Retrieves the price of the given item from the Appstore and formats
    /// is in a designated way.
    /// </summary>
    /// <returns>The formatted price.</returns>
    /// <param name="toyBoxIAPProduct">Toy box IAP product.</param>
    public string GetFormattedPriceForIAP(ToyBoxIAPProduct toyBoxIAPProduct)
    {
        return InAppManager.GetFormattedPriceForIAP(toyBoxIAPProduct.ProductId);
    }

    public void OnWebserviceResponse(WSResponseIAPProducts validResponse)
    {
        log.Info(Logger.User.Welvetro, "Successfully downloaded IAP products");
        // Replaces the product list; the InAppPurchase category is cleared too so repeated
        // responses do not duplicate items.
        IAPProducts = validResponse.Products;

        var iapProductList = new List<InAppStoreProduct>();

        ToyBoxItems[ToyBoxCategory.InAppPurchase].Clear();
        foreach (var iapProduct in IAPProducts)
        {
            InAppStoreProduct product = new InAppStoreProduct();
            product.productID = iapProduct.ProductId;
            product.productID_Apple = iapProduct.ProductIdApple;
            product.productID_Google = iapProduct.ProductIdGoogle;
            product.productID_OUYA = iapProduct.ProductIdOUYA;
            // All store products are registered as consumable so they can be bought repeatedly.
            product.consumable = true;
            iapProductList.Add(product);

            ToyBoxItemIAP item = new ToyBoxItemIAP(iapProduct);
            ToyBoxItems[ToyBoxCategory.InAppPurchase].Add(item);
        }

        InAppManager.FillProducts(iapProductList);
        IAPProductsReady = true;
    }

    public void OnWebserviceError(WSResponseIAPProducts errorResponse)
    {
        log.Error(Logger.User.Welvetro, "Unable to download products");
        IAPProductsReady = false;
    }

    #endregion
}
