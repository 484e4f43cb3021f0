/*
 * Shows a banner for each achieved mission, one after another. Mission-achieved events from the
 * GameStatsController are added to a queue. The Slide coroutine takes them in order and, for each
 * one, plays the first half of a slide animation, freezes it, plays a particle effect, waits
 * displayDurationSeconds and then plays the second half. IsShowingAchievements and CurrentMission
 * are shared by the coroutine, AddMissionToQueue, SkipCurrentAnimation and OnEnable, which
 * restarts the coroutine after the object was deactivated. A flight that ends in death or a new
 * game stops the current banner and rewinds the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGUIMissionAchievedWidget : MonoBehaviour {

    private static readonly Logger log = new Logger(typeof(NGUIMissionAchievedWidget));

    public Animation animationSlide;
    public UILabel labelMissionTitle;
    public ParticleSystem animationLightShow;
    public PanelMissionAccomplishedElements panelMissionAccomplishedElements;

    /// <summary>
    /// Seconds the banner stays frozen after the particle effect, before it slides out.
    /// </summary>
    public float displayDurationSeconds = 3.0f;

    private Queue<AbstractMission> MissionQueue { get; set; }
    private float SlideAnimationLengthSeconds { get; set; }

    public AnimationState AnimationStateSlide { get; set; }

    private AbstractMission CurrentMission { get; set; }
    public bool IsShowingAchievements { get; private set; }

    public void Awake() {
        MissionQueue = new Queue<AbstractMission>();

        // animationSlide must have a clip; its length sets the two half-slide waits in Slide.
        SlideAnimationLengthSeconds = animationSlide.clip.length;
        AnimationStateSlide = animationSlide[animationSlide.clip.name];        
        animationSlide.wrapMode = WrapMode.Once;
    }

    /// <summary>
    /// Unity stops coroutines when the object is deactivated; because CurrentMission is kept, the
    /// restarted Slide replays the interrupted mission from its start.
    /// </summary>
    public void OnEnable() {
        // Restart coroutine if it was interrupted
        if (IsShowingAchievements) {
            log.Debug(Logger.User.Welvetro, "Restarting coroutine");
            panelMissionAccomplishedElements.gameObject.SetActive(true);
            StartCoroutine("Slide");
        }
    }

    public void Start() {
        GameController.Instance.GameStatsController.OnGameEventReported += OnNewGameEvent;

        // Playing and then setting speed to 0 holds the animation on its first frame, the starting
        // pose, until Slide runs it.
        animationSlide.Play();
        AnimationStateSlide.speed = 0;
    }

    public void OnDestroy() {
        if (GameController.Instance != null) {
            GameController.Instance.GameStatsController.OnGameEventReported -= OnNewGameEvent;
        }
    }

    private void OnNewGameEvent(AbstractGameEvent gameEvent) {
        switch (gameEvent.GameEventType) {
            case GameEventType.MissionAchieved:
                MissionAchievedEvent missionAchievedEvent = gameEvent as MissionAchievedEvent;
                if (missionAchievedEvent != null) {
                    AddMissionToQueue(missionAchievedEvent.Mission);
                }
                break;
            case GameEventType.FlightEnded:
                LemmingFlightEndedEvent lemmingFlightEndedEvent = gameEvent as LemmingFlightEndedEvent;
                // Only a flight that ends in death skips the banner; other flight endings leave it
                // running.
                if (lemmingFlightEndedEvent != null && lemmingFlightEndedEvent.IsDead) {
                    SkipCurrentAnimation();
                }
                break;
            case GameEventType.NewGame:
                SkipCurrentAnimation();
                break;
                
        }
    }

    public void AddMissionToQueue(AbstractMission mission) {
        log.Debug(Logger.User.Welvetro, string.Format("Adding new mission to display queue: {0}", mission.TypeId));
        MissionQueue.Enqueue(mission);

        // Starts the coroutine only when none is showing; otherwise the running loop takes the new
        // mission after its current one.
        if (!IsShowingAchievements) {
            IsShowingAchievements = true;
            panelMissionAccomplishedElements.gameObject.SetActive(true);
            // Started by name so that SkipCurrentAnimation can stop it with
            // StopCoroutine("Slide").
            StartCoroutine("Slide");
        }
    }

    private IEnumerator Slide() {
        IsShowingAchievements = true;
        
        // The loop also continues while CurrentMission is set, so a mission taken before an
        // interruption is shown before the next queued one.
        while (MissionQueue.Count > 0 || CurrentMission != null) {
            if (CurrentMission == null) {
                CurrentMission = MissionQueue.Dequeue();
            }
            labelMissionTitle.text = CurrentMission.GetLocalizedDescription();

            // Animation part one
            log.Debug(Logger.User.Welvetro, "Sliding in");
            AnimationStateSlide.speed = 1;
            animationSlide.Rewind();
            animationSlide.Play();
            // Plays for half the clip length at speed 1, after which speed 0 freezes the animation
            // mid-clip with the banner in view; a 2-second clip pauses after 1 second.
            yield return new WaitForSeconds(SlideAnimationLengthSeconds / 2.0f);
            AnimationStateSlide.speed = 0;

            // Particle animation
            log.Debug(Logger.User.Welvetro, "Starting light show");
            animationLightShow.Play();
            yield return new WaitForSeconds(animationLightShow.duration);

            // Wait for x seconds
            yield return new WaitForSeconds(displayDurationSeconds);

            // Animation part two
            log.Debug(Logger.User.Welvetro, "Sliding out");
            AnimationStateSlide.speed = 1;
            // Resuming from the frozen point for the remaining half plays the slide-out.
            yield return new WaitForSeconds(SlideAnimationLengthSeconds / 2.0f);
            animationSlide.Stop();

            CurrentMission = null;

            // Clearing the flag here lets AddMissionToQueue start a new coroutine once the last
            // mission is done.
            if (MissionQueue.Count == 0) {
                IsShowingAchievements = false;
            }
        }
        
        panelMissionAccomplishedElements.gameObject.SetActive(false);
    }

    private void SkipCurrentAnimation() {
        if (IsShowingAchievements) {
            log.Debug(Logger.User.Welvetro, "Skipping current animation");
            CurrentMission = null;
            // After the coroutine stops, rewinding and playing at speed 0 returns the banner to
            // its start pose; the panel stays active and queued missions stay in the queue.
            StopCoroutine("Slide");            
            animationSlide.Rewind();
            animationSlide.Play();
            AnimationStateSlide.speed = 0;

            if (MissionQueue.Count == 0) {
                IsShowingAchievements = false;
            }
        }
    }
}
