// Stand-in for the Android plugin that hides the system navigation bar: there is no navigation bar here, so it does nothing.
public static class DisableSystemUI
{
    public static void DisableNavUI()
    {
    }
}
