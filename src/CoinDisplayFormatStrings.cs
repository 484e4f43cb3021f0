/// <summary>
/// Both formats pad coins with zeros: 42 shows as "0042" in a level and as "000042" in the shop.
/// </summary>
public static class CoinDisplayFormatStrings {
    
    /// <summary>
    /// String format for coin display of user coins inside game. Feel free to choose your own format for this whole game.
    /// </summary>
    public const string coinsLevelFormatString = "{0:0000}";

    /// <summary>
    /// String format for coin display of user coins inside ToyBox. Feel free to choose your own format for this whole game.
    /// </summary>
    public const string coinsToyBoxFormatString = "{0:000000}";
}
