/*
 * Bursts the crate into coins when the lemming, or another coin or TNT crate, enters its trigger.
 * It hides itself and, after a short delay, has the item generator spawn numCoins coins at its
 * position. A crate linked to a Balloon sends that balloon upward when it bursts, and it also
 * bursts on landing on terrain.
 */
using UnityEngine;
using System.Collections;

public class CoinCrate : AbstractJumppad
{
    protected override GameItems GameItem
    {
        get
        {
            return GameItems.CoinCrate;
        }
    }

	public Balloon balloon;
	
	public int numCoins = 10;

	public CoinCrate()
	{
	}


    /// <summary>
    /// True, if this is a balloon crate
    /// </summary>
    private bool IsBalloonCrate {get;set;}

	public void Awake () {
		// Set once here, so a balloon assigned after Awake does not make this a balloon crate;
		// Activate depends on this flag.
		this.IsBalloonCrate = this.balloon != null;
	}
		
	protected override void OnTriggerEnterCustom (Collider other) {
		bool explode = false;
		
		if (other.tag == ElementConstants.LEMMING) {
			AudioController.Play("level_picked_up_crate");
			explode = true;
		} else {
			AbstractJumppad jumpPad = other.gameObject.GetComponent<AbstractJumppad>();
			if (jumpPad is CoinCrate || jumpPad is TntCrate) {
				explode = true;
                this.PlayDestructionParticleFX();
			}
		}
		
		if (explode) {
			// Coins spawn only while the character is in control, but the crate is hidden either
			// way.
			if (LevelController.GameCharacter.IsInControl) {
				StartCoroutine(SpawnCoinsDelayed());			
			}
			this.EnableCollidersAndRenderers(false);
			
			if (this.balloon != null) {
				this.balloon.StartFlyUp();	
			}
			this.enabled = false;
		}
	}

    public void OnCollisionEnter(Collision other)
    {
        if (IsBalloonCrate && other.gameObject.tag == ElementConstants.tagTerrain)
		{			
            if (LevelController.IsCoinMagnetPowerupEnabled) {
				if (LevelController.GameCharacter.IsInControl) {
					StartCoroutine(SpawnCoinsDelayed());			
				}
			}
            PlayDestructionParticleFX();
            EnableCollidersAndRenderers(false);
            this.enabled = false;

		}
	}
	
	IEnumerator SpawnCoinsDelayed () {
		yield return new WaitForSeconds(0.15f);
		this.LevelController.ItemGenerator.GenerateCoinCrateCoins(this.numCoins, this.transform.position);
		this.enabled = false;
	}

    public void Inactivate()
    {
    }

    public void Activate()
    {
        if (!IsBalloonCrate)
        {
            this.EnableCollidersAndRenderers(true);
            this.Reset();
        }
        else
        {
            log.Error(Logger.User.Fendario, "Balloon crates not yet implemented for pooling. Do not use with pooling system.");
        }
    }
}
