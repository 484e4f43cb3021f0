/*
 * Spike trap: when the lemming enters its trigger, an in-control character either dies with the
 * Spikes reason and the death sound plays, or loses an active shield instead. The camera shakes
 * unless the level is finished.
 */
using UnityEngine;


public class TrapSpikes : AbstractJumppad {

    protected override GameItems GameItem {
        get {
            return GameItems.Spikes;
        }
    }

    protected override void OnTriggerEnterCustom(Collider other) {

        if (other.tag == ElementConstants.LEMMING) {
            if (LevelController.GameCharacter.IsInControl) {
                if (!LevelController.IsShieldActive) {
                    LevelController.GameCharacter.OnViolentDeath(this, LemmingBaseBehavior.ViolentDeathReason.Spikes);
                    AudioController.Play("level_spike_death");
                } else {
                    LevelController.DisableShield();
                }
            }
            if (!LevelController.IsLevelFinished) {
                LevelController.LevelCameraController.StartCameraShake("cam_shake2");
            }
        }
        
    }

    public void Inactivate() {
    }

    /// <summary>
    /// Re-activation only calls Reset; unlike TntCrate, colliders and renderers are not switched
    /// here.
    /// </summary>
    public void Activate() {
        Reset();
    }

}
