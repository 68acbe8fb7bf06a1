using UnityEngine;

/// <summary>
/// Sound effects and looping themes by name, played through MasterAudio.
/// </summary>
public static class AudioManager
{
    public static void PlaySound(string name)
    {
        MasterAudio.PlaySound(name);
    }

    /// <summary>
    /// A theme already playing is restarted rather than doubled.
    /// </summary>
    public static void PlayTheme(string name)
    {
        MasterAudio.StopAllOfSound(name);
        MasterAudio.PlaySound(name);
    }

    public static void StopTheme(string name)
    {
        MasterAudio.StopAllOfSound(name);
    }
}
