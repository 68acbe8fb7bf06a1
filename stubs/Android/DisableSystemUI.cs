// Stand-in for the Android plugin that hides the system navigation bar: records that it was asked.
public static class DisableSystemUI
{
    public static int calls;

    public static void DisableNavUI()
    {
        calls++;
    }
}
