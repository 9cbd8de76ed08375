// Replacement for the PlayerPrefsX helper: int arrays kept in PlayerPrefs as comma-separated text.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        string stored = PlayerPrefs.GetString(key, null);
        if (stored == null)
        {
            int[] fresh = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++) fresh[i] = defaultValue;
            return fresh;
        }
        return stored.Length == 0 ? new int[0] : Array.ConvertAll(stored.Split(','), int.Parse);
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }
}
