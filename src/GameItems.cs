/// <summary>
/// Placeable game items; the int base makes each value its index, so Coin is 12 and Invalid, listed
/// after it, is 13.
/// </summary>
public enum GameItems : int {
    JumpPad,            // 0
    JetPack,            // 1
    AcceleratorPad,     // 2
    GroundAcceleratorPad, // 3
    Spikes,             // 4
    Turbine,            // 5
    TntCrate,           // 6
    PoisonCloud,        // 7
    CoinCrate,          // 8
    Balloon,            // 9
    FuelRefill,         // 10
    CoinBubble,         // 11
    Coin,               // 12
    Invalid,
}
