public enum ToyBoxCategory
{
    Skins,
    Consumables,
    JetPacks,
    Upgradeables,
    ConsumableStorageFillers,
    Goodies,
    InAppPurchase,
    Lemmings
}
