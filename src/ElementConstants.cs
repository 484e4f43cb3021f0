/// <summary>
/// Stores constant values that are needed throughout the game.
/// </summary>
public class ElementConstants  
{
	/// <summary>
	/// Static fields, not const, so they can be reassigned at runtime; tags are compared against
	/// their current value.
	/// </summary>
	public static string LEMMING = "Lemming";
	
	public static string POWERUP_JUMPPAD = "PowerUpJumpPad";
	
	public static string POWERUP_GROUND_ACCELERATOR = "PowerUpGroundAccelerator";
	
	public static string POWERUP_TNT_CRATE = "PowerUpTntCrate";

	public const string tagTerrain = "Terrain";
}
