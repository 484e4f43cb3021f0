using System;
using UnityEngine;

// Identity of this device, kept in PlayerPrefs so it stays the same across runs.
public static class DeviceHelpers
{
    private const string deviceIdPrefsKey = "device_id";

    public static string DeviceId
    {
        get
        {
            string id = PlayerPrefs.GetString(deviceIdPrefsKey, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(deviceIdPrefsKey, id);
            }
            return id;
        }
    }
}
