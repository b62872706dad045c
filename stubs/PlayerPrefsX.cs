// Stand-in for PlayerPrefsX, a community script: colour arrays stored through PlayerPrefs as text that reads back
// equal (==) to what was written.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static Color[] GetColorArray(string key, Color[] defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        return PlayerPrefs.GetString(key).Split(';', System.StringSplitOptions.RemoveEmptyEntries)
            .Select(c => c.Split(' ').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray())
            .Select(f => new Color(f[0], f[1], f[2], f[3])).ToArray();
    }

    public static void SetColorArray(string key, Color[] colorArray) =>
        PlayerPrefs.SetString(key, string.Join(";", colorArray.Select(c =>
            string.Join(" ", new[] { c.r, c.g, c.b, c.a }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))))));
}
