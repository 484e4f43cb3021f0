/// <summary>
/// Collects the string keys under which player state is saved in PlayerPrefs or
/// EncryptedPlayerPrefs. Keys ending in a dot are prefixes to which callers append an id, as
/// GameController does with a terrain seed, so seed 3 gives "Player.LongestFlightDistance.3". The
/// remaining keys each name a single value: nickname, level, flight distances, time shift uses,
/// play time, option settings and an old XP slider value.
/// </summary>
public sealed class PlayerPrefsKeys
{
    public const string numTimeShiftUsesLeft = "GameGlobals.NumTimeShiftUsesLeft";

    public const string playerNickname = "Player.Nickname";
    public const string playerLongestFlight = "Player.LongestFlightDistance.";
    public const string playerTotalFlightDistance = "Player.TotalFlightDistance";
    public const string playerLevel = "Player.Level";
    public const string playerCurrentLevelFlightDistance = "Player.CurrentLevelFlightDistance";
    
	public const string toyBoxCurrencyPrefix = "ToyBox.Account.";
    public const string toyBoxCurrencyEverCollectedPrefix = "ToyBox.EverCollected.";
    public const string toyBoxItemPurchasedPrefix = "ToyBox.Item.Purchased.";
    public const string toyBoxItemActivatedPrefix = "ToyBox.Item.Activated.";
    public const string toyBoxItemConsumableStoragePrefix = "ToyBox.Item.Consumable.Storage.";
    public const string toyBoxItemUpgradeableCurrentLevelPrefix = "ToyBox.Item.Upgradeable.CurrentLevel.";

    public const string gameStatsPlayTime = "GameStats.PlayTime";

    public const string optionsGhostEnabled = "Options.Ghost.Enabled";
    public const string optionsSoundEnabled = "Options.Sound.Enabled";
    public const string optionsMusicEnabled = "Options.Music.Enabled";
    public const string optionsSoundVolume = "Options.Sound.Volume";
    public const string optionsMusicVolume = "Options.Music.Volume";
    public const string optionsSoundMuteAll = "Options.Sound.MuteAll";

	public const string miscXPSliderValueOld = "Misc.XPSliderValueOld";
}
