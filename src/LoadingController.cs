/*
 * Loading screen that shows a random localized tip, redraws a loading label every 0.2 seconds, and
 * asynchronously loads the scene named by the static loadScene, which must be set before this
 * scene starts.
 */
using System.Collections;
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    public static string loadScene;
    private string[] guide = { "guide1", "guide2", "guide3", "guide4" };
    public UILabel introText, loadingText;
    private int dotCount;
    private void Start()
    {
        introText.text = CustomLocalization.Get(guide[UnityEngine.Random.Range(0, guide.Length)]);
        InvokeRepeating("LoadingDisplay", 0, 0.2f);
        StartCoroutine(LoadLevel(loadScene));
    }
    private void LoadingDisplay()
    {
        string text = CustomLocalization.Get("loading");
        for (int j = 0; j < dotCount; j++)
        {
            text += ".";
        }
        loadingText.text = text;
        // The dot count cycles 0, 1, 2, 3 and back to 0.
        dotCount++;
        if (dotCount > 3)
        {
            dotCount = 0;
        }
    }
    IEnumerator LoadLevel(string levelName)
    {
        yield return Application.LoadLevelAsync(levelName);
    }
}
