/// <summary>
/// Base class for shop items. Each subclass supplies Equip and may override UnEquip, OnPurchased,
/// DynamicDescription and the flag properties. Price, currency, localization codes and icon sprite
/// names are public fields, and cost defaults to 5000. The purchased and active flags are stored in
/// EncryptedPlayerPrefs under a fixed prefix plus identifier. So identifier must be set before
/// SaveToDisk or LoadFromDisk, and it must differ between items or they overwrite each other's
/// flags.
/// </summary>
public abstract class AbstractToyBoxItem
{
    private const string SAVE_BASE_PATH_PURCHASED = "ToyBox.Item.Purchased.";
    private const string SAVE_BASE_PATH_ACTIVATED = "ToyBox.Item.Activated.";

    private ToyBoxCategory category;

    public int costs = 5000;
    public string identifier;
    public bool isDefault;
    public ToyBoxCurrency currency;
    public string locaCodeTitle;
    public string locaCodeDescription;

    public string spriteNameIconLocked;
    public string spriteNameIconUnlocked;

    public AbstractToyBoxItem(ToyBoxCategory category, bool equipManually = false)
    {
        this.category = category;
        EquipManually = equipManually;
    }

    public virtual string DynamicDescription
    {
        get { return string.Empty; }
    }

    public abstract void Equip();

    public virtual void UnEquip()
    {
    }

    public virtual void OnPurchased()
    {
    }

    public ToyBoxCategory Category
    {
        get { return category; }
    }

    public virtual bool IsPurchased { get; set; }

    public virtual bool CurrentlyActiveInGame { get; set; }

    public virtual bool EquipManually { get; protected set; }

    public override string ToString()
    {
        return identifier;
    }

    public virtual void SaveToDisk()
    {
        EncryptedPlayerPrefs.SetBool(SAVE_BASE_PATH_PURCHASED + identifier, IsPurchased);
        EncryptedPlayerPrefs.SetBool(SAVE_BASE_PATH_ACTIVATED + identifier, CurrentlyActiveInGame);
    }

    public virtual void LoadFromDisk()
    {
        // Flags that were never saved read back as false.
        IsPurchased = EncryptedPlayerPrefs.GetBool(SAVE_BASE_PATH_PURCHASED + identifier, false);
        CurrentlyActiveInGame = EncryptedPlayerPrefs.GetBool(SAVE_BASE_PATH_ACTIVATED + identifier, false);
    }
}
