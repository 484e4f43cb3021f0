/// <summary>
/// One purchasable step of an upgradeable item, with its price and effect.
/// </summary>
public abstract class AbstractToyBoxItemUpgradeLevel
{
    public ToyBoxCurrency currency;

    public int costs;

    public abstract void Equip();
    public abstract string MainText { get; }
}
