using System.Collections;
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    public static string loadScene;
    private string[] guide = { "guide1", "guide2", "guide3", "guide4" };
    public UILabel introText, loadingText;
    /// <summary>
    /// Number of dots shown, cycling 0, 1, 2, 3.
    /// </summary>
    private int i;
    private void Start()
    {
        introText.text = CustomLocalization.Get(guide[UnityEngine.Random.Range(0, guide.Length)]);
        // The dot animation advances every 0.2 s while the scene loads.
        InvokeRepeating("LoadingDisplay", 0, 0.2f);
        StartCoroutine(LoadLevel(loadScene));
    }
    private void LoadingDisplay()
    {
        string temp = CustomLocalization.Get("loading");
        for (int j = 0; j < i; j++)
        {
            temp += ".";
        }
        loadingText.text = temp;
        i++;
        if (i > 3)
        {
            i = 0;
        }
    }
    IEnumerator LoadLevel(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
    }
}
