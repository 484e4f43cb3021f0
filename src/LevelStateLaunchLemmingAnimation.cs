/*
 * Handles moments of the launch animation. Awake captures the time scale, OnRocketStarted starts
 * the rocket sound and stream, and OnAnimationFinished restores the captured scale, undoing any
 * skip speed-up, before calling Launch on the controller.
 */
using UnityEngine;

public class LevelStateLaunchLemmingAnimation : MonoBehaviour
{
    public LevelStateLaunchController launchController;


    protected static readonly Logger log = new Logger(typeof(LevelStateLaunchLemmingAnimation));

    private float LevelTimeScale { get; set; }

    public void Awake()
    {
        this.LevelTimeScale = Time.timeScale;

        this.enabled = false;
    }

    public void OnAnimationStarted()
    {
    }

    public void OnRocketStarted()
    {
        log.InfoJG("OnRocketStarted()");
        AudioController.Play("level_gas_idle");
        GameController.Instance.LevelController.GameCharacter.RocketController.EnableRocketStream(true);
    }

    public void OnAnimationFinished()
    {
        Time.timeScale = this.LevelTimeScale;
        this.launchController.Launch();
    }
}
