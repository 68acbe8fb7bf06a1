/*
 * Each time the panel is enabled, it copies the current coin, kill and floor counts into its three
 * labels.
 */
using UnityEngine;

public class GameStatistic : MonoBehaviour
{
    public UILabel coin;
    public UILabel killCount;
    public UILabel floor;

    void OnEnable ()
    {

        // The values are read on every enable, so they show the totals at the moment the panel
        // opens; kill count and floor are static on GameManager, while coin is read through its
        // live instance.
        coin.text = "" + GameManager.instance.coin;
        killCount.text = "" + GameManager.killCount;
        floor.text = ""+GameManager.floor;
    }

}
