/*
 * Static accessors for game options stored in EncryptedPlayerPrefs, each enabled by default when
 * unset. Setting sound also applies it to Unity's AudioListener, and turning music off stops the
 * "jingle" audio. Initialize should run once at startup so the stored sound state reaches the
 * AudioListener.
 */
using UnityEngine;

public static class Options {
    private static readonly Logger log = new Logger(typeof(Options));

    //Ghost
    public static bool IsGhostEnabled {
        get {
            return EncryptedPlayerPrefs.GetBool("Options.Ghost.Enabled", true);
        }
        set {
            EncryptedPlayerPrefs.SetBool("Options.Ghost.Enabled", value);
        }
    }


    //Sound
    public static bool IsSoundEnabled {
        get {
            return EncryptedPlayerPrefs.GetBool("Options.Sound.Enabled", true);
        }
        set {
            EncryptedPlayerPrefs.SetBool("Options.Sound.Enabled", value);
            // Disabling sound both pauses the listener and sets the volume to zero; enabling it
            // restores the stored volume, 0.8 if none was saved.
            AudioListener.pause = !value;
            AudioListener.volume = value ? EncryptedPlayerPrefs.GetFloat("Options.Sound.Volume", 0.8f) : 0.0f;
        }
    }


    //Music
    public static bool IsMusicEnabled {
        get {
            return EncryptedPlayerPrefs.GetBool("Options.Music.Enabled", true);
        }
        set {
            EncryptedPlayerPrefs.SetBool("Options.Music.Enabled", value);
            log.Warn(Logger.User.Fendario, "Actual music enabling/disabling not yet implemented.");
            // Music is handled via JukeBox class
            if (value == false) {
                // Enabling music does nothing here beyond saving the flag.
                AudioController.Stop("jingle");
            }
        }
    }


    /// <summary>
    /// Reading the stored sound value and writing it back runs the setter, which applies the saved
    /// state to the AudioListener.
    /// </summary>
    public static void Initialize() {
        //Set initial option states.
        IsSoundEnabled = IsSoundEnabled;
    }
}
