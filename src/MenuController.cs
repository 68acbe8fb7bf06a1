/*
 * Drives the main menu. Start shows the resume option if a saved run is flagged, fills the
 * localized play prompt with the stamina cost, and restores the chosen floor. Starting a run
 * passes through OnPlayConfirm (stamina check, floor picker), then OnStartBattle (confirm dialog),
 * then OnPlayClick (spend stamina, load). OnContinue loads the saved run instead.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuController : MonoBehaviour {
    private const int STAMINA_DECREASE = 1;
    public GameObject goldShop;
    public GameObject uiQuit;
    public GameObject playConfirmView;
    public GameObject continueView;
    public UILabel confirmPlayText;
    public GameObject selectFloorView;
    /// <summary>
    /// Static so the chosen floor is shared with code outside this menu instance. Start reloads it
    /// from PlayerPrefs.
    /// </summary>
    public static int selectFloor = 1;
    public GameObject aboutView;
    // Use this for initialization
    void Start()
    {
        AudioManager.PlaySound("menu");
        if (PlayerPrefs.GetInt("continue", 0) == 1)
        {
            continueView.SetActive(true);
        }
        // Inserts the stamina cost into the text and turns literal backslash-n sequences from the
        // localization string into real line breaks.
        String origin = CustomLocalization.Get("play_dialog").Replace("[NUMBER]", STAMINA_DECREASE.ToString());
        origin = origin.Replace("\\n", "\n");
        confirmPlayText.text = origin;
        selectFloor = PlayerPrefs.GetInt("SelectFloor", 1);
        StartCoroutine(HideAdsIfNeed());
        GoogleAnalytics.instance.LogScreen("Menu");
    }

    /// <summary>
    /// Hides the banner, waits five seconds, then starts a fresh copy of itself, so the banner is
    /// hidden again every five seconds for as long as this object runs coroutines.
    /// </summary>
    IEnumerator HideAdsIfNeed()
    {
        AdManager.Instance.HideBanner();
        yield return new WaitForSeconds(5);
        StartCoroutine(HideAdsIfNeed());
    }
	public void OnPlayClick()
    {
        // Nothing happens unless the stamina cost can be paid. DecreaseStamina saves the new value
        // itself.
        if (PlayerProperties.instance.GetPlayerData().DecreaseStamina(STAMINA_DECREASE))
        {
            GameManager.floor = selectFloor;
            // Clearing the static player data and setting kill count and run coins to zero makes
            // the Play scene start a new run rather than carry over the previous one.
            GameManager.playerData = null;
            LoadingController.loadScene = "Play";
            Application.LoadLevel("Loading");
            // Clears the resume flag so the menu stops offering to continue the old run.
            PlayerPrefs.SetInt("continue", 0);
            PlayerPrefs.Save();
            GoogleAnalytics.instance.LogScreen("Start battle");
            GameManager.killCount = 0;
            PlayerPrefs.SetInt("GameCoin", 0);
        }
    }

    public void OnClickShop()
    {
        goldShop.SetActive(true);
    }
    public void OnPlayConfirm()
    {
        // Only a precheck to open the floor picker. Stamina is actually spent later in
        // OnPlayClick.
        if (PlayerProperties.instance.GetPlayerData().GetStamina() >= STAMINA_DECREASE)
        {
            selectFloorView.SetActive(true);
        }
    }

    public void OnStartBattle()
    {
        selectFloorView.SetActive(false);
        playConfirmView.SetActive(true);
    }
    public void OnContinue()
    {
        LoadingController.loadScene = "PlayResume";
        Application.LoadLevel("Loading");
        GoogleAnalytics.instance.LogScreen("Start battle");
        // Restores the saved kill count that OnPlayClick would otherwise reset.
        GameManager.killCount = PlayerPrefs.GetInt("KillCount", 0);
        
    }

    public void ShowAbout()
    {
        aboutView.SetActive(true);
    }
}
