/*
 * Each reader looks the key up in the Hashtable and converts with the invariant culture, so a
 * value read from text parses the same on every system locale; a key present with a null value
 * counts as missing.
 */
using System;
using System.Collections;
using System.Globalization;

// Typed reads from a decoded JSON object (numbers arrive as double); a missing key gives the
// default.
public static class JSONTools
{
    public static string GetString(Hashtable hashtable, string key)
    {
        object value = hashtable[key];
        // A missing key gives an empty string rather than a caller-chosen default.
        return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static int GetInt(Hashtable hashtable, string key, int defaultValue = 0)
    {
        object value = hashtable[key];
        // Convert.ToInt32 rounds a double to the nearest integer with halves going to even: 2.5
        // gives 2 and 3.5 gives 4. A value outside the int range throws OverflowException.
        return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    public static float GetFloat(Hashtable hashtable, string key, float defaultValue = 0f)
    {
        object value = hashtable[key];
        return value == null ? defaultValue : Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    public static T GetObject<T>(Hashtable hashtable, string key)
    {
        object value = hashtable[key];
        if (value == null)
        {
            return default(T);
        }
        // A value already of type T is cast directly; otherwise ChangeType converts it, which
        // throws for values that cannot be converted.
        return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public static ArrayList GetArrayList(Hashtable hashtable, string key)
    {
        // Null both for a missing key and for a value that is not an ArrayList.
        return hashtable[key] as ArrayList;
    }
}
