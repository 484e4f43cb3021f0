/*
 * Serializable settings for one kind of generated item. They can be edited as fields or filled
 * from a JSON hashtable whose keys match the field names. They cover forward spacing, height above
 * ground, safe zone, shapes and element flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ItemConfiguration
{
    public string prefabName;
    public bool exclude;
    public float minForwardDistance;
    public float maxForwardDistance;
    public float minDistanceToGround;
    public float maxDistanceToGround;
    // Position generation
    public bool isKillElement;
    public bool isEmptySpaceElement;

    public bool alignRotationToGround = true;

    public float safeZoneRadius = 1.0f;

    /// <summary>
    /// Defaults to a single identity shape; deserialization replaces the whole array.
    /// </summary>
    public string[] shapesNames = new string[] { "generation_shape_identity" };

    public bool isGroundElement = true;

    public bool limitMaxYToScreen = true;

    /// <summary>
    /// Overwrites every field with the value read for its key, including fields with declared
    /// defaults such as alignRotationToGround and safeZoneRadius. Numbers are read as double and
    /// narrowed to float.
    /// </summary>
    public void DeserializeFromJSONHashtable(Hashtable jsonHashtable)
    {
        prefabName = JSONTools.GetString(jsonHashtable, "prefabName");
        exclude = JSONTools.GetObject<bool>(jsonHashtable, "exclude");
        alignRotationToGround = JSONTools.GetObject<bool>(jsonHashtable, "alignRotationToGround");
        minForwardDistance = (float)JSONTools.GetObject<double>(jsonHashtable, "minForwardDistance");
        maxForwardDistance = (float)JSONTools.GetObject<double>(jsonHashtable, "maxForwardDistance");
        minDistanceToGround = (float)JSONTools.GetObject<double>(jsonHashtable, "minDistanceToGround");
        maxDistanceToGround = (float)JSONTools.GetObject<double>(jsonHashtable, "maxDistanceToGround");
        safeZoneRadius = (float)JSONTools.GetObject<double>(jsonHashtable, "safeZoneRadius");
        List<string> names = new List<string>();
        // Each array entry is cast to string, so the JSON array must hold only strings.
        foreach (string name in JSONTools.GetArrayList(jsonHashtable, "shapesNames"))
        {
            names.Add(name);
        }
        shapesNames = names.ToArray();
        isGroundElement = JSONTools.GetObject<bool>(jsonHashtable, "isGroundElement");
        isKillElement = JSONTools.GetObject<bool>(jsonHashtable, "isKillElement");
        limitMaxYToScreen = JSONTools.GetObject<bool>(jsonHashtable, "limitMaxYToScreen");
        isEmptySpaceElement = JSONTools.GetObject<bool>(jsonHashtable, "isEmptySpaceElement");
    }
}
