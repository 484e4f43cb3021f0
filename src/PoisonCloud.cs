/*
 * A hazard built on the jumppad base. When the character enters while in control, it dies unless
 * shielded; if shielded, the shield is removed instead. Either way, the camera shakes if the level
 * is still running, the destruction effect plays and the script disables itself. Activate resets
 * the cloud and shows it again.
 */
using UnityEngine;

public class PoisonCloud : AbstractJumppad
{
    protected override GameItems GameItem
    {
        get
        {
            return GameItems.PoisonCloud;
        }
    }
    protected override void OnTriggerEnterCustom(Collider other)
    {
        if(other.tag == ElementConstants.LEMMING)
        {
            //if shield active remove shield
            //else trigger death
            if(LevelController.GameCharacter.IsInControl)
            {
                if(!LevelController.IsShieldActive)
                {
                    LevelController.GameCharacter.OnViolentDeath(this, LemmingBaseBehavior.ViolentDeathReason.Poison);
                }
                else
                {
                    // DisableShield keeps the shield during a forward boost, so a boosted flight
                    // passes through unharmed.
                    LevelController.DisableShield();
                }
            }

            if (!LevelController.IsLevelFinished)
            {
                // alert the camera
                LevelController.LevelCameraController.StartCameraShake("cam_shake1");
            }

            PlayDestructionParticleFX();
            enabled = false; //deactivate script until respawn
        }
    }

    public void Inactivate()
    {
        EnableCollidersAndRenderers(false);
    }

    public void Activate()
    {
        Reset();
        EnableCollidersAndRenderers(true);
        
        if(optionalParticleFXOnHit != null)
        {
            optionalParticleFXOnHit.Clear();
        }
    }
}
