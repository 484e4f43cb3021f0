using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Terrain logic for playing. Endlessly generates more terrain during run
/// 
/// General convention: If a collection is called "Pool" it'll only contain
/// deactivated objects. If it's called "Current" or "List", it can contain
/// enabled objects. The only exception to this is the constructor, which may
/// deactivate some objects in the "Current" collection. 
/// </summary>
public class EndlessTerrain
{
    /// <summary>
    /// Maximum seed number
    /// </summary>
    public const int MaxSeed = 10;

    protected static readonly Logger log = new Logger(typeof(EndlessTerrain));

    /// <summary>
    /// Collection of unused, deactivated terrain objects
    /// </summary>
    private List<GameObject> Pool { get; set; }

    /// <summary>
    /// Collection of terrain objects currently in view
    /// </summary>
    private Queue<GameObject> Current { get; set; }

    /// <summary>
    /// Random number generator
    /// </summary>
    private System.Random Random { get; set; }

    /// <summary>
    /// The length of one terrain part along the x axis
    /// </summary>
    private float TerrainPartLength { get; set; }

    /// <summary>
    /// The next part of the terrain that should be added will get this number
    /// </summary>
    private int RunningPartNumber { get; set; }

    // Contains a reference to the player's character. It is used to keep track
    // of its position, so we can generate more terrain when it moves out of the 
    // view of the camera. It is set the first time the Run() method is called
    private Transform ReferenceTransform { get; set; }

    /// <summary>
    /// The current terrain seed
    /// </summary>
    public int CurrentSeed { get; private set; }

    /// <summary>
    /// Gets a list of the currently used and unused terrain prefabs
    /// </summary>
    public List<GameObject> AllTerrainParts {
        get {
            List<GameObject> returnValue = new List<GameObject>();
            returnValue.AddRange(Pool);
            returnValue.AddRange(Current);
            return returnValue;
        }
    }

    public EndlessTerrain() {
        // This generator is replaced in Initialize; only the seeded one drives which parts are
        // chosen.
        Random = new System.Random(System.DateTime.Now.Millisecond);
    }

    /// <summary>
    /// Initializes this instance. Has to be called BEFORE Run is called the first time
    /// </summary>
    public void Initialize(float terrainPartLength) {
        // The seed is taken from the clock's milliseconds and is in the range 0 to 9, so only 10
        // distinct terrain orders exist; the seed is logged so a run can be reproduced.
        CurrentSeed = GenerateRandomSeed();
        log.Debug(Logger.User.Welvetro, "Current terrain seed: " + this.CurrentSeed);
        Random = new System.Random(this.CurrentSeed);

        TerrainPartLength = terrainPartLength;

        List<GameObject> parts = GetTerrainPrefabs();

        // Returns before Current and Pool are created, so a later UpdateTerrain would hit null
        // collections. Two parts stay active, so a third one must be free to move in front.
        if (parts.Count < 3) {
            log.Fatal(Logger.User.Welvetro, "At least 3 terrain parts needed");
            return;
        }
        // Hint: The "trick" to imitate a forward infinite amount 
        // of terrain is basically that we have a stack with all terrain 
        // parts we can use. On each update, we take the next terrain part 
        // and move it in front of the last element of the current track. 
        // This way the track won't miss any terrain. Furthermore, the 
        // terrain parts are used in different orders within the next rounds 
        // in order to prevent exact repeating terrain parts.

        // Sort the terrain parts by their x position
        parts.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));

        Current = new Queue<GameObject>();
        Pool = new List<GameObject>();

        // Take the part closest to the player as start part
        GameObject startPart = parts[0];
        log.Debug(Logger.User.Welvetro, "First terrain part: " + startPart.name);
        // The part with the lowest x becomes part 0 at x = 0, and every other part starts
        // deactivated in the pool.
        startPart.SetActive(true);
        Current.Enqueue(startPart);
        PositionTerrainPart(startPart, 0);

        for (int i = 1; i < parts.Count; i++) {
            Pool.Add(parts[i]);
        }

        Pool.ForEach(part => part.SetActive(false));
        // Part 0 is placed, so the next part goes to x = 1 × TerrainPartLength.
        RunningPartNumber = 1;
    }

    private int GenerateRandomSeed () {
        System.Random random = new System.Random(System.DateTime.Now.Millisecond);
        return random.Next(MaxSeed);
    }

    #region Run methods

    /// <summary>
    /// Updates the terrain locations
    /// </summary>
    public void UpdateTerrain() {
        // The character is looked up lazily, and the method does nothing until it exists.
        if (ReferenceTransform == null) {
            LemmingBaseBehavior c = GameController.Instance.LevelController.GameCharacter;

            if (c == null) {
                return;
            }
            ReferenceTransform = c.transform;
        }
        // This is the distance from the character to the front edge of the track. With length 50
        // and RunningPartNumber 3, the front is at 150; at x = 126 the distance is 24, which is
        // under 25, so the next part is placed.
        float distanceFromFront = (TerrainPartLength * RunningPartNumber) - ReferenceTransform.position.x;

        if (distanceFromFront < TerrainPartLength * 0.5f) {
            // Lemming is close to end of track, move next part in front
            GameObject next = GetNextRandomPart();

            if (next != null) {
                log.Debug(Logger.User.Welvetro, "Moving next terrain part in place: " + next.name);

                // The part number still increases when no part is available, leaving a gap in the
                // track.
                PositionTerrainPart(next, RunningPartNumber);
                next.SetActive(true);
                Current.Enqueue(next);
            }

            // At most two parts stay active; the oldest goes back to the pool once a third one is
            // in place.
            if (Current.Count > 2) {
                GameObject old = Current.Dequeue();
                log.Debug(Logger.User.Welvetro, "Deactivating old part: " + old.name);
                if (old != null) {
                    old.SetActive(false);
                    Pool.Add(old);
                }
            }

            RunningPartNumber++;
            // Listeners receive a copy, so changes to the queue afterwards do not affect them.
            if (OnTerrainUpdated != null)
                OnTerrainUpdated.Invoke(new List<GameObject>(this.Current));
        }
    }

    public delegate void TerrainUpdatedDelegate(List<GameObject> terrainObjects);

    public event TerrainUpdatedDelegate OnTerrainUpdated;

    private void PositionTerrainPart(GameObject terrainPart, int partNumber) {
        Vector3 start = terrainPart.transform.position;
        start.x = partNumber * TerrainPartLength;
        terrainPart.transform.position = start;
    }
    private GameObject GetNextRandomPart() {
        // Fewer than two pooled parts skips placement for this step.
        if (Pool.Count < 2) {
            log.Error(Logger.User.Welvetro, "Not enough terrain parts in terrain pool");
            return null;
        }

        List<GameObject> potentialParts = new List<GameObject>();

        Pool.ForEach(item =>
        {
            // Pooled parts are never in Current in the normal flow, so this filter normally keeps
            // every part.
            if (!Current.Contains(item))
            {
                potentialParts.Add(item);
            }
        });

        if (potentialParts.Count > 0)
        {
            return potentialParts[Random.Next(potentialParts.Count)];
        }
        log.Warn(Logger.User.Welvetro, "No more potential parts left, returning one that is currently in use");
        return Pool[Random.Next(Pool.Count)];
    }
    #endregion Run methods

    #region Initialize methods

    /// <summary>
    /// Get a list of the terrain prefabs in the Level_Terrain gameobject in the hiearchy
    /// </summary>
    public static List<GameObject> GetTerrainPrefabs() {
        GameObject root = GameObject.Find(SceneHierarchy.pathLevelTerrain);

        if (root == null) {
            log.Fatal(Logger.User.Welvetro, "Terrain root game object not found");
            return new List<GameObject>();
        }

        List<GameObject> returnParts = new List<GameObject>();

        for (int i = 0; i < root.transform.childCount; i++) {
            Transform child = root.transform.GetChild(i);

            // Only children whose names start with "terrain" count, and the match is
            // case-sensitive.
            if (child.gameObject.name.StartsWith("terrain")) {
                returnParts.Add(child.gameObject);
            }
        }
        return returnParts;
    }
    #endregion Initialize methods
}
