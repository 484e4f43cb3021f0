public enum ToyBoxCategory
{
    Skins,
    Consumables,
    JetPacks,
    Upgradeables,
    ConsumableStorageFillers,
    Goodies,
    InAppPurchase,
    Lemmings = Skins // the toy box's lemmings page: the skins under another name
}
