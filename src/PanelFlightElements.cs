/*
 * Refreshes the flight HUD every update with distance to the barrel, coins collected in the level
 * and fuel, and runs a low-fuel particle effect. OnEnter caches the level controller and character
 * that OnUpdate reads, so it must run first.
 */
using UnityEngine;

public class PanelFlightElements : AbstractPanelDeclarations 
{
	public const float lowFuelWarningThreshold = 0.3f;
	
	public UILabel labelLastFlightDistance;
	public UILabel labelCoinsCollected;
	
	public UISlider sliderFuel;
	
	public GameObject fuelBarExtension;
	
	public ParticleSystem lowFuelParticleFX;
	
	private LevelController LevelController { get; set; }
	private LemmingBaseBehavior GameCharacter { get; set; }
	
	protected override void OnEnter(object onEnterParams)
	{
		this.LevelController = GameController.Instance.LevelController;
		this.GameCharacter = LevelController.GameCharacter;
		
		if (this.GameCharacter.RocketTankProperties != null)
		{
			// Sets the fuel bar extension's X scale from the tank's display value, only when the
			// character has tank properties.
			fuelBarExtension.transform.localScale = fuelBarExtension.transform.localScale.NewSetX(GameCharacter.RocketTankProperties.tankDisplayExtensionX);
		}
	}
	
	protected override void OnUpdate()
	{
		// Updating panelFlight variables
		labelLastFlightDistance.text = GameCharacter.GetMetersToBarrel().ToString();		// meters in level/flight
		labelCoinsCollected.text =  string.Format(CoinDisplayFormatStrings.coinsLevelFormatString, LevelController.NumCoinsCollectedInLevel);
		
		float fuelDisplayValue = GameCharacter.FuelDisplayValue;
		// The same value drives the warning band above 0.01 and below 0.3: e.g. 0.2 plays the
		// effect, while 0.005 or 0.5 stops and clears it.
		sliderFuel.sliderValue = fuelDisplayValue;
		
		// particles
		if (fuelDisplayValue < lowFuelWarningThreshold && fuelDisplayValue > 0.01f)
		{
			if (!lowFuelParticleFX.isPlaying)
			{
				lowFuelParticleFX.Play();
			}
		}
		else if (lowFuelParticleFX.isPlaying)
		{
			lowFuelParticleFX.Stop();
			lowFuelParticleFX.Clear();
		}
	}
	
	protected override void OnLeave()
	{
		// Stopping and clearing here keeps the effect from lingering once the panel is left.
		lowFuelParticleFX.Stop();
		lowFuelParticleFX.Clear();
	}	
}
