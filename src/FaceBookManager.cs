/*
 * Connects to Facebook to log the player in, load their first name and picture into
 * PlayerProperties, and fill a UiScore on the same GameObject with the app's score ranking. Start
 * calls Init, which starts FB.Init when needed; the init callback either shows the login view or
 * goes to OnLoggedIn, which sends the profile, picture and score requests together. Profile and
 * picture callbacks resend their requests on failure, while ScoresCallback builds the sorted
 * ranking and queues picture downloads for each listed user. The static picture cache persists
 * across instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
public class FaceBookManager : MonoBehaviour {
    /// <summary>
    /// Starts at WAITING_FOR_INIT, becomes WAITING_FOR_INITIAL_PLAYER_DATA or DONE in the init
    /// callbacks, and DONE once the picture arrives.
    /// </summary>
    private LoadingState loadingState = LoadingState.WAITING_FOR_INIT;
    private bool haveUserPicture = false;

    private string meQueryString = "me?fields=id,name,first_name";

    private static List<object> friends = null;

    private static Dictionary<string, string> profile = null;

    private static List<object> scores = null;

    /// <summary>
    /// Keyed by user id; static, so pictures fetched for one ranking stay available to later ones.
    /// </summary>
    public static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();
    void Start()
    {
        Init();
    }
    public void Init()
    {
        // The else branch is reached only when the SDK is already initialized and logged in, so no
        // init callback runs and loadingState is left unchanged.
        if (!FB.IsInitialized || !FB.IsLoggedIn)
        {
            FB.Init(SetInit, OnHideUnity);
            GetComponent<UiScore>().ShowView(UiScore.VIEW.LOGIN);
        }
        else if (FB.IsLoggedIn)
        {
            OnLoggedIn();
        }
    }
    private void SetInit()
    {
        Util.Log("SetInit");
        if (FB.IsLoggedIn)
        {
            Util.Log("Already logged in");
            OnLoggedIn();
            loadingState = LoadingState.WAITING_FOR_INITIAL_PLAYER_DATA;
        }
        else
        {
            loadingState = LoadingState.DONE;
            GetComponent<UiScore>().ShowView(UiScore.VIEW.LOGIN);
        }
    }
    private void SetInit1()
    {
        Util.Log("SetInit");
        if (FB.IsLoggedIn)
        {
            Util.Log("Already logged in");
            OnLoggedIn();
            loadingState = LoadingState.WAITING_FOR_INITIAL_PLAYER_DATA;
        }
        else
        {
            loadingState = LoadingState.DONE;
            // Differs from SetInit only here: a user not yet logged in is sent straight into the
            // login dialog instead of the login view.
            FB.Login("public_profile,user_friends,email,publish_actions", LoginCallback);
            GetComponent<UiScore>().ShowView(UiScore.VIEW.LOADING);
        }
    }
    public void Init1() {
        FB.Init(SetInit1, OnHideUnity);
        GetComponent<UiScore>().ShowView(UiScore.VIEW.LOADING);
    }
    private void OnHideUnity(bool isGameShown)
    {
        Util.Log("OnHideUnity");
        if (!isGameShown)
        {
            // Time is frozen while the SDK covers the game and restored to normal speed when it is
            // shown again.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void LoginCallback(FBResult result)
    {
        Util.Log("LoginCallback " + result.Text);
        if (FB.IsLoggedIn)
        {
            OnLoggedIn();
        }
        else {
            GetComponent<UiScore>().ShowView(UiScore.VIEW.LOGIN);
        } 
    }

    private void OnLoggedIn()
    {
        Util.Log("Logged in. ID: " + FB.UserId);

        // The three requests go out together and may finish in any order; loading counts as done
        // only once the picture has arrived, whatever the order.
        FB.API(meQueryString, HttpMethod.GET, APICallback);

        // Friends list is not needed for score board

        // Get profile picture
        LoadPictureAPI(Util.GetPictureURL("me", 128, 128), MyPictureCallback);

        PlayerProperties.instance.SetPlayerAvatarLoading();
        RequestScores();
        GetComponent<UiScore>().ShowView(UiScore.VIEW.LOADING);
    }

    private void RequestScores()
    {
        FB.API("/app/scores?fields=score,user.limit(30)", HttpMethod.GET, ScoresCallback);
    }
    private void APICallback(FBResult result)
    {

        Util.Log("APICallback");
        if (result.Error != null)
        {
            Util.LogError(result.Error);
            // Let's retry
            FB.API(meQueryString, HttpMethod.GET, APICallback);
            return;
        }

        profile = Util.DeserializeJSONProfile(result.Text);
        if (profile != null)
        {
            // A parsed profile is expected to contain first_name; the indexer throws otherwise.
            PlayerProperties.instance.SetPlayerName(profile["first_name"]);
        }
        checkIfUserDataReady();
    }

    // Finished getting profile picture
    private void MyPictureCallback(Texture texture)
    {
        Util.Log("MyPictureCallback");
        if (texture == null)
        {
            // Let's retry
            LoadPictureAPI(Util.GetPictureURL("me", 128, 128), MyPictureCallback);
            return;
        }
        PlayerProperties.instance.SetPlayerAvatar(texture);
        haveUserPicture = true;
        checkIfUserDataReady();
    }

    // Use this to detect when all needed user data is ready
    private void checkIfUserDataReady()
    {
        Util.Log("checkIfUserDataReady");
        // The state check means this completes only after SetInit or SetInit1 found the user
        // logged in.
        if (loadingState == LoadingState.WAITING_FOR_INITIAL_PLAYER_DATA &&
            haveUserPicture)
        {
            Util.Log("user data ready");
            loadingState = LoadingState.DONE;
        }
    }

    private int getScoreFromEntry(object obj)
    {
        Dictionary<string, object> entry = (Dictionary<string, object>)obj;
        // Convert.ToInt32 accepts both the server's numbers and the strings ScoresCallback writes
        // back, so sorting works after an override.
        return Convert.ToInt32(entry["score"]);
    }

    private void ScoresCallback(FBResult result)
    {
        Util.Log("ScoresCallback");
        if (result.Error != null)
        {
            Util.LogError(result.Error);
            
            // A failed score request sends the user back to the login view rather than retrying.
            GetComponent<UiScore>().ShowView(UiScore.VIEW.LOGIN);
            return;
        }
        GetComponent<UiScore>().ShowView(UiScore.VIEW.RANKING);

        scores = new List<object>();

        var entries = Util.DeserializeScores(result.Text);

        // Let's override the local players score on the server if less than real top floor
        // Loop through entries looking for local players score
        foreach (object obj in entries)
        {
            var entry = (Dictionary<string, object>)obj;
            var user = (Dictionary<string, object>)entry["user"];
            string userId = (string)user["id"];

            if (string.Equals(userId, FB.UserId))
            {
                // This entry is the local player
                int playerScoreFromServer = getScoreFromEntry(entry);
                Util.Log("Local players score on server is " + playerScoreFromServer);
                // Only the local copy is raised: e.g. a server score of 5 with highest floor 8
                // stores the string 8 in the entry, and nothing is posted back.
                if (playerScoreFromServer < GameManager.GetHighestFloor())
                {
                    Util.Log("Locally overriding with just acquired score: " + GameManager.GetHighestFloor());
                    // Local score is higher than the one on the server, override
                    playerScoreFromServer = GameManager.GetHighestFloor();
                }
                entry["score"] = playerScoreFromServer.ToString();
            }

            scores.Add(entry);

            // Each image is requested once per id, but two callbacks for the same id could both
            // arrive before the key exists, so the later one replaces the first.
            if (!friendImages.ContainsKey(userId))
            {
                LoadPictureAPI(Util.GetPictureURL(userId, 128, 128), (Texture pictureTexture) =>
                {
                    if (pictureTexture != null)
                    {
                        friendImages[userId] = pictureTexture;
                    }
                });
            }
        }

        // Now sort this to hightest score first
        scores.Sort((object firstObj, object secondObj) =>
        {
            // Negating CompareTo sorts descending: for 3 and 7, 3.CompareTo(7) is -1, negated to
            // 1, so 7 comes first.
            return -getScoreFromEntry(firstObj).CompareTo(getScoreFromEntry(secondObj));
        });

        GetComponent<UiScore>().InitListScore(scores);
    }

    // Delegate for receiving a friends picture
    private delegate void LoadPictureCallback(Texture texture);
    private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW waits for the download to finish before its texture is read.
        yield return www;
        callback(www.texture);
    }
    private void LoadPictureAPI(string url, LoadPictureCallback callback)
    {
        FB.API(url, HttpMethod.GET, delegate(FBResult result)
        {
            if (result.Error != null)
            {
                Util.LogError(result.Error);
                // No texture on error, so a caller waiting on it, such as the avatar, can retry.
                callback(null);
                return;
            }
            // The Graph call returns JSON holding the picture address; the image itself is then
            // fetched by the coroutine.
            string imageUrl = Util.DeserializePictureURLString(result.Text);
            StartCoroutine(LoadPictureEnumerator(imageUrl, callback));
        });
    }

    private void LoadPictureURL(string url, LoadPictureCallback callback)
    {
        StartCoroutine(LoadPictureEnumerator(url, callback));
    }

    public void Login()
    {
        // Three cases: an uninitialized SDK goes through Init1 and then SetInit1, which logs in;
        // an initialized one without a user opens the login dialog; a logged-in one reloads data
        // directly.
        if (!FB.IsInitialized) {
            Init1();
        }
        else if (!FB.IsLoggedIn)
        {
            FB.Login("public_profile,user_friends,email,publish_actions", LoginCallback);
            GetComponent<UiScore>().ShowView(UiScore.VIEW.LOADING);
        }
        else if (FB.IsLoggedIn)
        {
            OnLoggedIn();
        }
    }
    public static void PostScore(string score)
    {
        // Posts only for a logged-in user; the response is logged and not otherwise used.
        if (FB.IsLoggedIn)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            query["score"] = score;
            FB.API("/me/scores", HttpMethod.POST, delegate(FBResult r) { Util.Log("Result: " + r.Text); }, query);
        }
    }

    private enum LoadingState
    {
        WAITING_FOR_INIT = 0,
        WAITING_FOR_INITIAL_PLAYER_DATA,
        DONE
    }
}
