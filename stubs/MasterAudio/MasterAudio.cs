// Stand-in for MasterAudio: there is no audio device, so playing and stopping a sound do nothing.
public static class MasterAudio
{
    public static void PlaySound(string sType)
    {
    }

    public static void StopAllOfSound(string sType)
    {
    }
}
