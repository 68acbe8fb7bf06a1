using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by key from Resources/Localization.txt: a "[Language]" line starts a section, then one
/// "key=text" per line, the text taken as written up to the line end. A key missing in the current
/// language falls back to English; an unknown key returns the key itself.
/// </summary>
public static class CustomLocalization
{
    public static string language = "English";
    private static Dictionary<string, Dictionary<string, string>> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            Load();
        }
        Dictionary<string, string> table;
        string text;
        if (texts.TryGetValue(language, out table) && table.TryGetValue(key, out text))
        {
            return text;
        }
        if (texts.TryGetValue("English", out table) && table.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    private static void Load()
    {
        texts = new Dictionary<string, Dictionary<string, string>>();
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null)
        {
            return;
        }
        Dictionary<string, string> table = null;
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            int split = line.IndexOf('=');
            if (line.StartsWith("["))
            {
                table = new Dictionary<string, string>();
                texts[line.Trim('[', ']', ' ')] = table;
            }
            else if (table != null && split > 0 && !line.StartsWith("#"))
            {
                table[line.Substring(0, split).Trim()] = line.Substring(split + 1);
            }
        }
    }
}
