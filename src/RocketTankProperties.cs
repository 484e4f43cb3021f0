/// <summary>
/// Serializable plain data for tank size, start fill and display settings.
/// </summary>
[System.Serializable]
public class RocketTankProperties {
	public float tankSize = 1.0f;
	public float tankFillAtStart = 1.0f;
	public float tankDisplayPercentage = 1.0f;
	public float tankDisplayExtensionX = 100.0f;
}
