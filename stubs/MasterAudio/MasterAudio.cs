// Stand-in for MasterAudio: there is no audio device, so a sound plays silently; the names started and not yet
// stopped are kept.
using System.Collections.Generic;

public static class MasterAudio
{
    public static readonly HashSet<string> Playing = new HashSet<string>();

    public static void PlaySound(string sType)
    {
        Playing.Add(sType);
    }

    public static void StopAllOfSound(string sType)
    {
        Playing.Remove(sType);
    }
}
