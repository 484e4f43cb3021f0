/// <summary>
/// Currencies of the toy box; only coins are defined.
/// </summary>
public enum ToyBoxCurrency
{
    Coins
}
