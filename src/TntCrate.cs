/*
 * TNT crate jump pad. When the lemming touches it, an in-control character dies unless a shield is
 * active, in which case only the shield is lost. Touching the lemming or another coin or TNT crate
 * disables the crate and releases an attached balloon. A crate carrying a balloon also explodes
 * when it hits terrain.
 */
using UnityEngine;


public class TntCrate : AbstractJumppad {

    public Balloon balloon;
    private bool IsBalloonCrate { get; set; }

    public void Awake () {
        // Fixed in Awake: a balloon assigned later is not counted.
        IsBalloonCrate = balloon != null;
    }

    protected override GameItems GameItem {
        get {
            return GameItems.TntCrate;
        }
    }

    protected override void OnTriggerEnterCustom(Collider other) {

        if (other.tag == ElementConstants.LEMMING) {
            AudioController.Play("level_explosion");
            if (LevelController.GameCharacter.IsInControl) {
                if (!LevelController.IsShieldActive) {
                    LevelController.GameCharacter.OnViolentDeath(this, LemmingBaseBehavior.ViolentDeathReason.Tnt);
                } else {
                    LevelController.DisableShield();
                }
            }
            if (!LevelController.IsLevelFinished) {
                LevelController.LevelCameraController.StartCameraShake("cam_shake1");
            }
        }

        // Both the lemming and another crate disable this crate, but only crate-on-crate contact
        // plays the particle effect here.
        bool doCommonFeedback = false;
        if (other.tag == ElementConstants.LEMMING) {
            doCommonFeedback = true;
        } else {
            AbstractJumppad otherAsJumppad = other.gameObject.GetComponent<AbstractJumppad>();
            if (otherAsJumppad is CoinCrate || otherAsJumppad is TntCrate) {
                doCommonFeedback = true;
                PlayDestructionParticleFX();
            }
        }

        if (doCommonFeedback) {
            EnableCollidersAndRenderers(false);
            if (balloon != null) {
                balloon.StartFlyUp();
            }
            // Disabling the component does not stop Unity trigger or collision callbacks, so it
            // does not prevent further calls by itself.
            enabled = false;
        }

    }

    /// <summary>
    /// Only balloon crates react to terrain collisions, for example after falling once their
    /// balloon is gone.
    /// </summary>
    public void OnCollisionEnter(Collision other) {
        if (IsBalloonCrate && other.gameObject.tag == ElementConstants.tagTerrain) {
            PlayDestructionParticleFX();
            if (!LevelController.IsLevelFinished) {
                LevelController.LevelCameraController.StartCameraShake("cam_shake1");
            }
            EnableCollidersAndRenderers(false);
            enabled = false;
        }
    }

    public void Inactivate() {
    }

    /// <summary>
    /// Only crates without a balloon are re-enabled and reset; balloon crates log an error and stay
    /// as they are.
    /// </summary>
    public void Activate() {
        if (!IsBalloonCrate) {
            EnableCollidersAndRenderers(true);
            Reset();
        } else {
            log.Error(Logger.User.Fendario, "Balloon crates not yet implemented for pooling. Do not use with pooling system.");
        }
    }
    
}
