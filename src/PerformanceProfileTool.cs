/*
 * While debug controls are on, the P key or a fresh RB press toggles a static profiling flag
 * shared by every instance. Each setting pauses or resumes the level's game character. Every
 * frame, a fixed 50-entry window of frame durations is updated, and Awake fills it with zeros
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PerformanceProfileTool : MonoBehaviour
{
    public static bool ProfilingEnabled
    {
        get
        {
            return profilingEnabled;
        }
        set
        {
            profilingEnabled = value;

            if (profilingEnabled)
            {
                OnProfilingEnabled();
            }
            else
            {
                OnProfilingDisabled();
            }
        }
    }

    public void Awake()
    {
        // Going through the setter also runs OnProfilingDisabled, which clears any pause left on
        // the character.
        ProfilingEnabled = false;

        if (!DraroviaGlobals.enableDebugControls)
        {
            // A disabled MonoBehaviour gets no Update calls, so without debug controls there is no
            // toggling and no frame sampling.
            this.enabled = false;
        }

        FrameTimes = Enumerable.Repeat(0f, numPastSamples).ToList();
    }

    public void Update()
    {
        if (DraroviaGlobals.enableDebugControls)
        {
            bool isButtonRBPressed = OuyaInputTools.GetButton(OuyaInputTools.currentPlayerId, OuyaSDK.KeyEnum.BUTTON_RB);
            if (
                // Keyboard input is only for debug
                Input.GetKeyDown(KeyCode.P)
                // Controller input is gamerelevant; a held button toggles once, when pressed
                || (isButtonRBPressed && !WasButtonRBPressed))
            {
                ProfilingEnabled = !ProfilingEnabled;
                if (ProfilingEnabled)
                {
                    OnProfilingEnabled();
                }
                else
                {
                    OnProfilingDisabled();
                }
            }
            // This is stored after the check so the next frame compares against it; holding RB
            // down gives true twice in a row and does not toggle again.
            WasButtonRBPressed = isButtonRBPressed;
        }

        // Removing index 0 and then appending keeps the window at exactly 50 entries.
        FrameTimes.RemoveAt(0);
        FrameTimes.Add(Time.deltaTime);
    }

    private static void OnProfilingEnabled()
    {
        // Each link is checked because the flag can change, even from Awake, when no level or
        // character exists; in that case the call does nothing.
        if (GameController.Instance != null && GameController.Instance.LevelController != null && GameController.Instance.LevelController.GameCharacter != null)
        {
            GameController.Instance.LevelController.GameCharacter.LemmingPausedForProfiling = true;
        }
    }

    private static void OnProfilingDisabled()
    {
        if (GameController.Instance != null && GameController.Instance.LevelController != null && GameController.Instance.LevelController.GameCharacter != null)
        {
            GameController.Instance.LevelController.GameCharacter.LemmingPausedForProfiling = false;
        }
    }

    protected static readonly Logger log = new Logger(typeof(PerformanceProfileTool));
    private static bool  profilingEnabled = false;

    private const int numPastSamples = 50;

    private List<float> FrameTimes
    {
        get;
        set;
    }

    private bool WasButtonRBPressed
    {
        get;
        set;
    }
}
