// Stand-in for MasterAudio: no audio device; it records the sounds asked to play (History, in order)
// and those playing until stopped (Playing, each name once; no clip lengths are known).
using System.Collections.Generic;

public static class MasterAudio
{
    public static readonly List<string> Playing = new List<string>();
    public static readonly List<string> History = new List<string>();

    public static bool PlaySound(string sType)
    {
        History.Add(sType);
        if (!Playing.Contains(sType)) Playing.Add(sType);
        return true;
    }

    public static void StopAllOfSound(string sType)
    {
        Playing.RemoveAll(s => s == sType);
    }
}
