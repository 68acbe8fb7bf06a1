// Stand-in for the ad plugin's AdManager: records what it is asked (interstitial shown, banner hidden); no ad service.
using System.Collections.Generic;

public class AdManager
{
    public static List<string> Logged = new List<string>();
    static AdManager instance;

    public static AdManager Instance { get { return instance ?? (instance = new AdManager()); } }

    public static void ShowAdvertising()
    {
        Logged.Add("ShowAdvertising");
    }

    public void HideBanner()
    {
        Logged.Add("HideBanner");
    }
}
