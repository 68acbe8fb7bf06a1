// Stand-in for the Facebook sample's Util helper: logging, the Graph picture path, and a small real JSON parser
// (objects -> Dictionary<string, object>, arrays -> List<object>, numbers -> long or double).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Util
{
    public static void Log(string message) { Debug.Log(message); }
    public static void LogError(string message) { Debug.LogError(message); }

    public static string GetPictureURL(string facebookID, int? width = null, int? height = null)
    {
        return "/" + facebookID + "/picture?" + (width != null ? "width=" + width + "&" : "") + (height != null ? "height=" + height + "&" : "") + "redirect=false";
    }

    public static Dictionary<string, string> DeserializeJSONProfile(string response)
    {
        var profile = new Dictionary<string, string>();
        foreach (var e in (Dictionary<string, object>)Parse(response))
            profile[e.Key] = Convert.ToString(e.Value, CultureInfo.InvariantCulture);
        return profile;
    }

    public static List<object> DeserializeScores(string response)
    {
        return (List<object>)((Dictionary<string, object>)Parse(response))["data"];
    }

    public static string DeserializePictureURLString(string response)
    {
        return (string)((Dictionary<string, object>)((Dictionary<string, object>)Parse(response))["data"])["url"];
    }

    public static object Parse(string json)
    {
        int i = 0;
        object v = Value(json, ref i);
        Skip(json, ref i);
        if (i != json.Length)
            throw new FormatException("JSON: extra text at " + i);
        return v;
    }

    internal static string Quote(string s)
    {
        var b = new StringBuilder("\"");
        foreach (char c in s)
        {
            if (c == '"' || c == '\\')
                b.Append('\\').Append(c);
            else if (c < ' ')
                b.Append("\\u").Append(((int)c).ToString("x4"));
            else
                b.Append(c);
        }
        return b.Append('"').ToString();
    }

    static void Skip(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i]))
            i++;
    }

    static void Expect(string s, ref int i, char c)
    {
        Skip(s, ref i);
        if (i >= s.Length || s[i] != c)
            throw new FormatException("JSON: '" + c + "' expected at " + i);
        i++;
    }

    static object Value(string s, ref int i)
    {
        Skip(s, ref i);
        if (i >= s.Length)
            throw new FormatException("JSON: value expected at " + i);
        char c = s[i];
        if (c == '{' || c == '[')
        {
            char end = c == '{' ? '}' : ']';
            var obj = new Dictionary<string, object>();
            var list = new List<object>();
            i++;
            Skip(s, ref i);
            if (i < s.Length && s[i] == end)
            {
                i++;
            }
            else
            {
                while (true)
                {
                    if (c == '{')
                    {
                        Skip(s, ref i);
                        if (i >= s.Length || s[i] != '"')
                            throw new FormatException("JSON: key expected at " + i);
                        string key = (string)Value(s, ref i);
                        Expect(s, ref i, ':');
                        obj[key] = Value(s, ref i);
                    }
                    else
                    {
                        list.Add(Value(s, ref i));
                    }
                    Skip(s, ref i);
                    if (i < s.Length && s[i] == ',')
                    {
                        i++;
                        continue;
                    }
                    Expect(s, ref i, end);
                    break;
                }
            }
            return c == '{' ? (object)obj : list;
        }
        if (c == '"')
        {
            var b = new StringBuilder();
            for (i++; s[i] != '"'; i++)
            {
                char ch = s[i];
                if (ch == '\\')
                {
                    ch = s[++i];
                    int k = "bfnrt".IndexOf(ch);
                    if (k >= 0)
                        ch = "\b\f\n\r\t"[k];
                    else if (ch == 'u')
                    {
                        ch = (char)Convert.ToInt32(s.Substring(i + 1, 4), 16);
                        i += 4;
                    }
                }
                b.Append(ch);
            }
            i++;
            return b.ToString();
        }
        foreach (var w in new[] { "true", "false", "null" })
            if (string.CompareOrdinal(s, i, w, 0, w.Length) == 0)
            {
                i += w.Length;
                return w == "null" ? null : (object)(w == "true");
            }
        int start = i;
        while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
            i++;
        string n = s.Substring(start, i - start);
        long l;
        if (long.TryParse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
            return l;
        return double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
