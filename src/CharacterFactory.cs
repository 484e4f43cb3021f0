/*
 * Initializes a Character as a brand-new lemming: a random name and blood group, zeroed distance,
 * longest flight and landings, the current skin's material id and no special item.
 */
using System;
using UnityEngine;

public class CharacterFactory
{
    protected static readonly Logger log = new Logger(typeof(CharacterFactory));

    static String[] bloodGroups = { "A+", "A-", "B+", "B-", "AB+", "AB-" };

    public static void CreateLemming(Character character)
    {
        var randomName = GetRandomName();
        character.SetName(randomName);
        character.SetBloodGroup(GetRandomBloodGroup());
        // SetMeters also recomputes the rank, so a new lemming starts at RankNames[0].
        character.SetMeters(0);
        character.SetLongest(0);
        character.SetLandings(0);
        character.SetMaterialNr(GetLegacyMaterialNr());
        character.SetSpecialItem(GetSpecialItem());
        character.SetSceneOfLongestFlight(string.Empty);
    }

    static string GetRandomName()
    {
        return RandomNameGenerator.getRandomName();
    }

    static string GetRandomBloodGroup()
    {
        // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
        // 5.
        var index = UnityEngine.Random.Range(0, bloodGroups.Length);
        return bloodGroups[index];
    }

    static int GetLegacyMaterialNr()
    {
        return LemmingMaterial.GetCurrentLemmingSkinLegacyMaterialId();
    }

    static string GetSpecialItem()
    {
        return "0";
    }
}
