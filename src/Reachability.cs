/*
 * Returns true when Unity reports reachability over carrier data or a local network.
 */
using UnityEngine;

public class Reachability : MonoBehaviour
{
    public static bool IsInternetConnectionAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
