/*
 * Reads and writes string values in Unity's PlayerPrefs; SetString saves to disk right away, so a
 * value survives a crash.
 */
using UnityEngine;

namespace ElroLin
{
    /// <summary>
    /// Values that persist across runs.
    /// </summary>
    public class Register
    {
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }
    }
}
