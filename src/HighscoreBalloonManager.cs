/*
 * Shows other players' distance scores as balloons that appear ahead of the game character and are
 * removed behind it. RequestPlayerScores clears the current balloons, stops the update loop and
 * sends the web request. OnWebserviceResponse only stores the returned indicators.
 * PositionBalloons must be called afterwards to build the balloon root and start the
 * UpdateBalloons coroutine. On each tick the coroutine removes at most one balloon from the front
 * of the balloons list and spawns at most one balloon from the front of the indicator list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighscoreBalloonManager : MonoBehaviour, IWebserviceResponseHandler<WSResponseScoreIndicators> {

	private static readonly Logger log = new Logger(typeof(HighscoreBalloonManager));

    public GameObject prefabHighscoreBalloon;

    private Transform BalloonRoot { get; set; }
    private Transform ReferenceTransform { get; set; }
    private ITerrainQuery TerrainQuery { get; set; }

    private float BalloonPositionZ { get; set; }
    private float ParallaxLayerSpeed { get; set; }
    private float OffsetX { get; set; }

    /// <summary>
    /// This is the coroutine's loop condition. RequestPlayerScores and OnWebserviceError clear it,
    /// and the running coroutine exits on its next tick after the wait.
    /// </summary>
    private bool Running { get; set; }

    public float updateIntervalSeconds = 0.1f;

    /// <summary>
    /// Both distances are measured in world x from the game character. An indicator spawns once its
    /// Meters lies less than visibleDistance ahead, and a balloon is removed once it is more than
    /// destroyDistance behind.
    /// </summary>
    public float visibleDistance = 20f;
    public float destroyDistance = 10f;
    private const float balloonOffsetZ = 0.2f;

    public float balloonMinY = 4.2f;
    public float balloonMaxY = 4.7f;

    /// <summary>
    /// Set when a request is sent and cleared by either response callback. While it is set, further
    /// calls to RequestPlayerScores are refused.
    /// </summary>
    private bool WaitingForResponse { get; set; }
    
    /// <summary>
    /// Consumed from the front: each spawned indicator is removed with RemoveAt(0).
    /// </summary>
    private List<ScoreIndicatorDTO> ScoreIndicators { get; set;}

    /// <summary>
    /// Kept in creation order, so index 0 is the balloon that was spawned first.
    /// </summary>
    private List<HighscoreBalloon> balloons = new List<HighscoreBalloon>();
    public List<HighscoreBalloon> Balloons {
        get {
            return balloons;
        }
        private set {
            balloons = value;
        }
    }

    /// <summary>
    /// Creates a fresh balloon_root on every call and parents it to the first parallax layer, so
    /// the root is translated together with that layer. If there is no first layer, the root stays
    /// at scene level and the layer speed, Z and offset keep their previous values.
    /// </summary>
    public void Initialize () {

        log.Debug(Logger.User.Welvetro, "Initializing balloon root");

        BalloonRoot = new GameObject("balloon_root").transform;

        LevelController levelController = GameController.Instance.LevelController;
        ParallaxBackground parallaxBackground = levelController.ParallaxBackground;
        ParallaxLayer firstLayer = parallaxBackground.FirstLayer;
        if (firstLayer != null) {
            this.ParallaxLayerSpeed = firstLayer.movingSpeed;
            BalloonRoot.parent = firstLayer.RootTransform;
            BalloonPositionZ = firstLayer.startPoint.z ;
            OffsetX = 0f;
        }
        
    }

    private IEnumerator UpdateBalloons () {
        while (Running) {

            if (GameController.Instance.LevelController.GameCharacter != null) {
                // The character transform is cached once and reused until RequestPlayerScores sets
                // it back to null.
                if (ReferenceTransform == null) {
                    ReferenceTransform = GameController.Instance.LevelController.GameCharacter.transform;
                }

                // Only the oldest balloon is tested, so at most one balloon is removed per tick.
                if (balloons.Count > 0) {
                    var first = balloons[0];
                    if (first.transform.position.x < ReferenceTransform.position.x - destroyDistance) {
                        log.Debug(Logger.User.Welvetro, "Destroying balloon: " + first.labelPlayerName.text);
                        first.StartDestruction();
                        balloons.Remove(first);
                    }
                }

                // Example: with the character at x 100 and visibleDistance 20, any indicator whose
                // Meters is below 120 is spawned.
                var currentVisibleDistance=  ReferenceTransform.position.x + visibleDistance;
                // Only the head of the list is tested and one balloon is spawned per tick, so
                // indicators are expected in ascending Meters order; a larger value at the front
                // holds back every later entry.
                if (ScoreIndicators != null && ScoreIndicators.Count > 0) {
                    ScoreIndicatorDTO nextScoreIndicator = ScoreIndicators[0];
                    if (nextScoreIndicator.Meters < currentVisibleDistance) {
                        HighscoreBalloon balloon = CreateBalloon(nextScoreIndicator);
                        PositionBalloon(balloon, nextScoreIndicator);
                        ScoreIndicators.RemoveAt(0);
                    }
                }
            }

            yield return new WaitForSeconds(updateIntervalSeconds);
        }
    }
    
    public void RequestPlayerScores() {
        
        if (WaitingForResponse) {
            log.Warn(Logger.User.Welvetro, "Already waiting for WSResponseScoreIndicators");
            return;
        }
        
        WaitingForResponse = true;

        // Existing balloons go back to the pool, and the update loop is stopped before the new
        // request is sent.
        DestroyAll();
        Running = false;
        ReferenceTransform = null;
        TerrainQuery = null;
        
        Webservices.Instance.SendRequest<WSResponseScoreIndicators> (new WSRequestScoreIndicators(), this);
    }
    
    /// <summary>
    /// Takes a pooled instance and fills in its label and marker. Example: Player "ann", Meters
    /// 123.7 and Dead true give the label "ann\n123m", because the cast truncates, and a red
    /// marker. The balloon is added to balloons before it is positioned.
    /// </summary>
    private HighscoreBalloon CreateBalloon(ScoreIndicatorDTO indicator) {

        GameObject balloonGO = ObjectPoolController.Instantiate(prefabHighscoreBalloon) as GameObject;
        balloonGO.name = "balloon_" + indicator.Meters.ToString() + "_" + indicator.Player;
        // The balloon stays inactive until PositionBalloon places it, so it is never shown at the
        // prefab's position.
        balloonGO.SetActive (false);

        HighscoreBalloon balloon = balloonGO.GetComponent<HighscoreBalloon>();
        if (balloon != null) {

            balloon.labelPlayerName.text = indicator.Player + "\n" + ((int)indicator.Meters).ToString() + "m";
            if (indicator.Dead) {
                balloon.spriteLandingMarker.color = Color.red;
            } else {
                balloon.spriteLandingMarker.color = Color.green;
            }

            balloons.Add(balloon);
            return balloon;

        } else {

            log.Error(Logger.User.Welvetro, "Unable to create balloon, HighscoreBalloon script is missing in the prefab");
            Destroy(balloonGO);
            return null;

        }
        
    }

    /// <summary>
    /// Places the balloon in the local space of the balloon root with x = m·(1 − speed), where m is
    /// Meters plus OffsetX. The root moves by speed times the character's travel, so the two
    /// together put the balloon near world x m. Example: Meters 100 and speed 0.3 give local x 70;
    /// after the character has moved 100, the root has moved 30.
    /// </summary>
    private void PositionBalloon(HighscoreBalloon balloon, ScoreIndicatorDTO indicator) {

        LevelController levelController = GameController.Instance.LevelController;
        ParallaxBackground parallaxBackground = levelController.ParallaxBackground;
        ParallaxLayer firstLayer = parallaxBackground.FirstLayer;
        // Without a first layer, the balloon stays inactive but remains in the balloons list.
        if (firstLayer != null) {
            Transform t = balloon.transform;
            // Every component of this vector is overwritten below, so the starting value only
            // supplies the Vector3.
            Vector3 localPosition = t.position;

            float offset = OffsetX;
            localPosition.x = (indicator.Meters + offset) - (indicator.Meters + offset) * ParallaxLayerSpeed;
            
            // Each balloon gets its own random height between balloonMinY and balloonMaxY.
            localPosition.y = Random.Range(balloonMinY, balloonMaxY); 
            // The balloon sits 0.2 beyond the layer's start Z.
            localPosition.z = BalloonPositionZ + balloonOffsetZ ; 
            
            t.parent = BalloonRoot;
            t.localPosition = localPosition;

            balloon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns every listed balloon to the pool and empties the list. Indicators that have not been
    /// spawned are left in place.
    /// </summary>
    private void DestroyAll() {
        if (balloons != null) {
            balloons.ForEach(balloon => {
                if (balloon.gameObject != null) {
                    ObjectPoolController.Destroy(balloon.gameObject);    
                }
            });
            balloons.Clear();
        }
    }

    /// <summary>
    /// Each call creates a new balloon root and starts another UpdateBalloons coroutine.
    /// </summary>
    public void PositionBalloons() {
        Initialize();
        Running = true;
        StartCoroutine(UpdateBalloons());
    }

    /// <summary>
    /// Replaces the pending indicators with the response's list. The loop is not started here.
    /// </summary>
    public void OnWebserviceResponse(WSResponseScoreIndicators  validResponse) {
        
        log.Debug(Logger.User.Welvetro, "response: " + validResponse.ToString());
        ScoreIndicators = validResponse.ScoreIndicators;
        WaitingForResponse = false;
        
    }
    
    /// <summary>
    /// Besides logging, this stops the update loop and allows a new request.
    /// </summary>
    public void OnWebserviceError(WSResponseScoreIndicators errorResponse) {
        
        log.Error(Logger.User.Welvetro, "Unable to download balloons.");
        if (errorResponse != null) {
            log.Error(Logger.User.Welvetro, "Unable to download balloons - Details: " + errorResponse.Message);
        }
        
        Running = false;
        WaitingForResponse = false;
        
    }
}
