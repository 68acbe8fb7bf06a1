/*
 * Splash screen that picks the language and font from the system language and broadcasts the font
 * to the UI. After three seconds, a tap loads the menu.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
    public UILabel loading;
    public Font[] fonts;
    public static Font font;
    private bool canStart;
    void Awake()
    {
        Application.targetFrameRate = 60;
        DisableSystemUI.DisableNavUI();
        SystemLanguage language = Application.systemLanguage;
        // Japanese and every other language except Vietnamese use fonts[0]. Vietnamese uses
        // fonts[1], so the array needs at least two entries.
        switch (language)
        {
            case SystemLanguage.Japanese:
                CustomLocalization.language = "Japanese";
                font = fonts[0];
                break;
            case SystemLanguage.Vietnamese:
                CustomLocalization.language = "Vietnamese";
                font = fonts[1];
                break;
            default:
                font = fonts[0];
                CustomLocalization.language = "English";
                break;
        }
        UIRoot.Broadcast("SetFont", font);
    }
    void Start()
    {
        // Taps are ignored until EnableStart runs three seconds later.
        Invoke("EnableStart", 3f);
        GoogleAnalytics.instance.LogScreen("Splash");
    }

    private void EnableStart()
    {
        canStart = true;
        loading.text = CustomLocalization.Get("start");
        loading.fontSize = 60;
        loading.GetComponent<TweenAlpha>().enabled = true;
    }

    public void LoadLevel()
    {
        if (canStart)
        {
            AdManager.Instance.HideBanner();
            Application.LoadLevel("Menu1");
        }
    }
}
