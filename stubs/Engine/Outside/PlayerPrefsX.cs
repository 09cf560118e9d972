// Stand-in for the community script PlayerPrefsX (arrays kept in PlayerPrefs): a string array is stored
// as one PlayerPrefs string, each element written as "<length>:<text>".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetStringArray(string key, string[] stringArray)
    {
        var sb = new StringBuilder();
        foreach (var s in stringArray) sb.Append((s ?? "").Length).Append(':').Append(s);
        PlayerPrefs.SetString(key, sb.ToString());
    }

    public static string[] GetStringArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        var list = new List<string>();
        for (int i = 0; i < stored.Length;)
        {
            int colon = stored.IndexOf(':', i);
            int n = int.Parse(stored.Substring(i, colon - i));
            list.Add(stored.Substring(colon + 1, n));
            i = colon + 1 + n;
        }
        return list.ToArray();
    }
}
