/*
 * Holds one lemming's identity and flight statistics, persists them to PlayerPrefs under
 * "Lemming.*" keys, and maps distance flown to a rank name. The XmlAttribute fields let the same
 * data be written as XML, and the copy constructor duplicates all thirteen of them. Rank names and
 * meter thresholds sit in parallel static tables with matching indexes, which the static rank
 * methods read. When LoadLemmingFromPrefs finds nothing saved, CharacterFactory.CreateLemming
 * fills in a new record, and KillLemming only clears the saved flag, so the next load starts over.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Character
{
    /// <summary>
    /// Creating this shared instance during static initialization runs the instance constructor, so
    /// RankNames is filled before any static rank method reads it.
    /// </summary>
    public static Character lemming = new Character();

    private Logger log = new Logger(typeof(Character));

    [XmlAttribute("player")] public string player;
    [XmlAttribute("lemming")] public string lemmingName;
    [XmlAttribute("bloodGroup")] public string bloodGroup;
    [XmlAttribute("rank")] public string rank;
    [XmlAttribute("meters")] public int meters;
    [XmlAttribute("landings")] public int landings;
    [XmlAttribute("longest")] public int longest;
    [XmlAttribute("materialNr")] public int legacyMaterialNr;
    [XmlAttribute("deathCoordinateX")] public float deathCoordinateX;
    [XmlAttribute("deathCoordinateY")] public float deathCoordinateY;
    [XmlAttribute("sceneName")] public string sceneName;
    [XmlAttribute("specialItem")] public string specialItem;
    [XmlAttribute("sceneOfLongest")] public string sceneOfLongest;

    public Character()
    {
        // RankNames is static but is rebuilt on every parameterless construction, and its order
        // must match rankScores: entry i is the name reached past rankScores[i] meters.
        RankNames = new List<string>()
        {
            Loca.Get("RankNames.Crash Dummy"),
            Loca.Get("RankNames.Rookie"),
            Loca.Get("RankNames.Belly Flopper"),
            Loca.Get("RankNames.Hedgehopper"),
            Loca.Get("RankNames.Nut Master"),
            Loca.Get("RankNames.Wing Man"),
            Loca.Get("RankNames.Tornado Tamer"),
            Loca.Get("RankNames.Air Rat"),
            Loca.Get("RankNames.Senior Pilot"),
            Loca.Get("RankNames.(H)airy Ace"),
            Loca.Get("RankNames.High Achiever"),
            Loca.Get("RankNames.Godly Aeronaut")
        };
    }

    private static List<string> RankNames { get; set; }

    /// <summary>
    /// Ascending meter thresholds, one per entry in RankNames; CalculateRank stops at the first
    /// threshold that is not exceeded.
    /// </summary>
    private static int[] rankScores = new int[]
    {
        0, 100, 250, 460, 780, 1100, 1500, 2100, 2700, 3300, 4100, 5000
    };

    /// <summary>
    /// Does not chain to the parameterless constructor, so copying leaves the static RankNames
    /// untouched.
    /// </summary>
    public Character(Character character)
    {
        bloodGroup = character.bloodGroup;
        deathCoordinateX = character.deathCoordinateX;
        deathCoordinateY = character.deathCoordinateY;
        landings = character.landings;
        lemmingName = character.lemmingName;
        longest = character.longest;
        legacyMaterialNr = character.legacyMaterialNr;
        meters = character.meters;
        player = character.player;
        rank = character.rank;
        sceneName = character.sceneName;
        specialItem = character.specialItem;
        sceneOfLongest = character.sceneOfLongest;
    }

    /// <summary>
    /// Returns true when a saved lemming was read back, and false when a fresh one was generated
    /// and saved at once. The rank is taken as stored, not recomputed from meters, and player, the
    /// death coordinates and sceneName are not read here.
    /// </summary>
    public bool LoadLemmingFromPrefs()
    {
        if (IsLemmingSaved())
        {
            log.InfoRA("Loading saved lemming...");

            lemmingName = PlayerPrefs.GetString("Lemming.name");
            bloodGroup = PlayerPrefs.GetString("Lemming.bloodGroup");
            rank = PlayerPrefs.GetString("Lemming.rank");
            meters = PlayerPrefs.GetInt("Lemming.meters");
            landings = PlayerPrefs.GetInt("Lemming.landings");
            longest = PlayerPrefs.GetInt("Lemming.longest");
            legacyMaterialNr = PlayerPrefs.GetInt("Lemming.materialNr");
            specialItem = PlayerPrefs.GetString("Lemming.specialItem");
            sceneOfLongest = PlayerPrefs.GetString("Lemming.sceneOfLongest");

            PrintToLog(Logger.User.Welvetro);

            return true;
        }
        else
        {
            // create new lemming if there isn't one
            log.InfoRA("No saved lemming, creating a new one");
            // Random name and blood group with zeroed stats; saving right away makes
            // IsLemmingSaved true on the next load.
            CharacterFactory.CreateLemming(this);
            SaveLemmingToPrefs();
            return false;
        }
    }

    public void SaveLemmingToPrefs()
    {
        // The flag written here is the one IsLemmingSaved checks; the keys below mirror those read
        // in LoadLemmingFromPrefs.
        PlayerPrefs.SetString("Lemming.hasLemming", "true");
        PlayerPrefs.SetString("Lemming.name", lemmingName);
        PlayerPrefs.SetString("Lemming.bloodGroup", bloodGroup);
        PlayerPrefs.SetString("Lemming.rank", rank);
        PlayerPrefs.SetInt("Lemming.meters", meters);
        PlayerPrefs.SetInt("Lemming.landings", landings);
        PlayerPrefs.SetInt("Lemming.longest", longest);
        PlayerPrefs.SetInt("Lemming.materialNr", legacyMaterialNr);
        PlayerPrefs.SetString("Lemming.specialItem", specialItem);
        PlayerPrefs.SetString("Lemming.sceneOfLongest", sceneOfLongest);
    }

    public void KillLemming()
    {
        // Only the flag changes; the old stats stay in PlayerPrefs but are ignored, and the next
        // load overwrites them with a new lemming.
        PlayerPrefs.SetString("Lemming.hasLemming", "false");
    }

    public void PrintToLog(Logger.User logUser)
    {
        log.Info(logUser, "----- Lemming -----");

        log.Info(logUser, "Player:           " + player);
        log.Info(logUser, "Name:             " + lemmingName);
        log.Info(logUser, "Rank:             " + rank);
        log.Info(logUser, "Blood Group:      " + bloodGroup);
        log.Info(logUser, "Meters:           " + meters.ToString());
        log.Info(logUser, "Landings:         " + landings.ToString());
        log.Info(logUser, "Longest:          " + longest.ToString());
        log.Info(logUser, "Material:         " + legacyMaterialNr.ToString());
        log.Info(logUser, "Special Item:     " + specialItem);
        log.Info(logUser, "Scene of longest: " + sceneOfLongest);

        log.Info(logUser, "----- Lemming -----");
    }

    public void SetName(string name)
    {
        lemmingName = name;
    }

    public string GetName()
    {
        return lemmingName;
    }

    public void SetBloodGroup(string bloodGroup)
    {
        this.bloodGroup = bloodGroup;
    }

    public string GetBloodGroup()
    {
        return bloodGroup;
    }

    /// <summary>
    /// Stores the name as given; a later SetMeters or IncreaseMeters replaces it with the rank
    /// derived from meters.
    /// </summary>
    public void SetRank(string rank)
    {
        this.rank = rank;
    }

    public string GetRank()
    {
        return rank;
    }

    // rank needs to be set again
    public void SetMeters(int meters)
    {
        this.meters = meters;
        rank = CalculateRank(meters);
    }

    /// <summary>
    /// longest tracks the biggest single increment, not the total. With longest 120, adding 150
    /// raises meters by 150 and sets longest to 150 and sceneOfLongest to the current scene; adding
    /// 100 leaves both unchanged.
    /// </summary>
    public void IncreaseMeters(int metersToAdd)
    {
        meters += metersToAdd;
        rank = CalculateRank(meters);

        if (metersToAdd > longest)
        {
            longest = metersToAdd;
            sceneOfLongest = CurrentLevel.Instance.GetSceneName();
        }
    }

    public int GetMeters()
    {
        return meters;
    }

    public void SetLandings(int landings)
    {
        this.landings = landings;
    }

    public void IncreaseLandings(int landingsToAdd)
    {
        landings += landingsToAdd;
    }

    public int GetLandings()
    {
        return landings;
    }

    public void SetLongest(int longest)
    {
        this.longest = longest;
    }

    public int GetLongest()
    {
        return longest;
    }

    public void SetMaterialNr(int legacyMaterialNr)
    {
        this.legacyMaterialNr = legacyMaterialNr;
    }

    public int GetMaterialNr()
    {
        return legacyMaterialNr;
    }

    public void SetPlayer(string player)
    {
        this.player = player;
    }

    public string GetPlayer()
    {
        return player;
    }

    public void SetDeathCoordinateX(float deathCoordinateX)
    {
        this.deathCoordinateX = deathCoordinateX;
    }

    public float GetDeathCoordinateX()
    {
        return deathCoordinateX;
    }

    public void SetDeathCoordinateY(float deathCoordinateY)
    {
        this.deathCoordinateY = deathCoordinateY;
    }

    public float GetDeathCoordinateY()
    {
        return deathCoordinateY;
    }

    public void SetSceneName(string sceneName)
    {
        this.sceneName = sceneName;
    }

    public string GetSceneName()
    {
        return sceneName;
    }

    public void SetSpecialItem(string specialItem)
    {
        this.specialItem = specialItem;
    }

    public string GetSpecialItem()
    {
        return specialItem;
    }

    public void AddBeret()
    {
        SetSpecialItem("1");
    }

    /// <summary>
    /// True only for the exact value "1" that AddBeret sets; CharacterFactory starts new lemmings
    /// at "0".
    /// </summary>
    public bool HasBeret()
    {
        return specialItem == "1";
    }

    public static bool IsLemmingSaved()
    {
        // GetString returns an empty string for a missing key, so a device that never saved also
        // reads as having no lemming.
        return PlayerPrefs.GetString("Lemming.hasLemming") == "true";
    }

    /// <summary>
    /// Picks the last rank whose threshold meters strictly exceeds. For example, 100 meters gives
    /// RankNames[0] because 100 &gt; 100 fails, 101 gives RankNames[1], and above 5000 gives the
    /// twelfth entry. Zero or negative meters stay at RankNames[0].
    /// </summary>
    public static string CalculateRank(int meters)
    {
        // start at the bottom
        var ret = RankNames[0];

        for (var i = 0; i < rankScores.Length; i++)
        {
            // score of this rank is reached
            if (meters > rankScores[i])
            {
                ret = RankNames[i];
            }
            else // this rank is too high
            {
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Determines whether the first given rank is equal to or higher than the second one
    /// </summary>
    public static bool IsRankHigherThanOrEqual(string higher, string than)
    {
        // A null or empty name on either side makes the result false without any lookup.
        if (higher == null || higher.Length == 0 || than == null || than.Length == 0)
        {
            return false;
        }

        var index1 = GetIndexOfRank(higher);
        var index2 = GetIndexOfRank(than);

        if (index1 == -1 || index2 == -1)
        {
            return false;
        }

        // Index order in RankNames is rank order, so a larger index is the higher rank, and equal
        // names give true.
        return index1 >= index2;
    }

    /// <summary>
    /// A linear exact-string match against the Loca.Get results; a stored rank worded differently
    /// from the current entries yields -1, which IsRankHigherThanOrEqual turns into false.
    /// </summary>
    private static int GetIndexOfRank(string rank)
    {
        for (var i = 0; i < RankNames.Count; i++)
        {
            if (RankNames[i] == rank)
            {
                return i;
            }
        }

        OldLogger.DebugLog("Not a valid rank name: " + rank);
        return -1;
    }

    public void SetSceneOfLongestFlight(string sceneOfLongest)
    {
        this.sceneOfLongest = sceneOfLongest;
    }
}
