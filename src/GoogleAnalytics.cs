/*
 * Keeps one analytics object alive across scene loads and forwards screen and event logging to the
 * GoogleAnalyticsV3 component it holds.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public GoogleAnalyticsV3 ga;
    public static GoogleAnalytics instance;

    /// <summary>
    /// The first instance to wake becomes the static instance and survives scene loads; any later
    /// copy destroys its own GameObject at once.
    /// </summary>
    void Awake ()
    {
        if (instance) {
            DestroyImmediate (gameObject);
        } else {
            DontDestroyOnLoad (gameObject);
            instance = this;
        }
    }

    public void LogScreen (string title)
    {
        ga.LogScreen (title);
    }

    public void LogEvent (string category, string action, string label, long value)
    {
        ga.LogEvent (category, action, label, value);
    }
}
