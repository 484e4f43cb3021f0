using System.Collections.Generic;
using UnityEngine;

// Look-ups in the scene hierarchy that also reach inactive objects.
public static class SceneHierarchyTools
{
    // Depth-first search below root (root excluded) for a child of that name, active or not.
    public static GameObject FindChild(GameObject root, string name)
    {
        if (root == null)
        {
            return null;
        }

        foreach (Transform child in root.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }

            GameObject found = FindChild(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    // The first T on the object at path (an active object) or below it, inactive children included.
    public static T GetComponentInChildren<T>(string path) where T : Component
    {
        GameObject root = GameObject.Find(path);
        if (root == null)
        {
            return null;
        }

        T[] components = root.GetComponentsInChildren<T>(true);
        return components.Length > 0 ? components[0] : null;
    }

    // Detaches and destroys every child; the destruction itself happens at the end of the frame.
    public static void RemoveAllChildren(GameObject parent)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in parent.transform)
        {
            children.Add(child);
        }

        foreach (Transform child in children)
        {
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
