/*
 * Drives the leaderboard panel. ShowView switches between the loading, login and ranking views.
 * InitListScore rebuilds the ranking grid from a list of score entries, destroying the rows of any
 * earlier call before it adds new ones.
 */
using UnityEngine;

using System.Collections.Generic;


public class UiScore : MonoBehaviour
{
    public enum VIEW
    {
        LOADING,
        LOGIN,
        RANKING
    }

    public UIGrid listRank;
    public GameObject rankPrefab;
    public GameObject rankView;
    public GameObject loadingView;
    public GameObject loginView;

    private List<GameObject> listScoresObject;


    // Use this for initialization
    void Start()
    {
         
    }

    public void InitListScore(List<object> scores)
    {
        // The list of rows is created on the first call. Later calls empty it and destroy each old
        // row.
        if(listScoresObject == null)
        {
            listScoresObject = new List<GameObject>();
        }
        else
        {
            while(listScoresObject.Count > 0)
            {
                GameObject temp = listScoresObject[0];
                listScoresObject.RemoveAt(0);
                Destroy(temp);
            }
        }

        // If scores is null, the old rows are still cleared and the grid shows no rows.
        if(scores != null)
        {
            int count = 0;
            foreach(object item in scores)
            {
                // Each entry must be a dictionary with a "score" value and a "user" dictionary
                // holding string "name" and "id". A different shape makes these casts or lookups
                // throw.
                Dictionary<string, object> scoreItem = (Dictionary<string, object>)item;
                Dictionary<string, object> userInfo = (Dictionary<string, object>)scoreItem["user"];
                string userName = (string)userInfo["name"];
                // Builds text such as the localized "floor" word, a colon and the score, for
                // example "…: 12".
                string score = CustomLocalization.Get("floor") + ": " + scoreItem["score"];
                count++;
                GameObject temp = NGUITools.AddChild(listRank.gameObject, rankPrefab);
                // Ranks start at 1 and follow the order of the incoming list. The id lets the row
                // fetch its avatar later.
                temp.GetComponent<UIRank>().Init(userName, score, (string)userInfo["id"], count);
                listScoresObject.Add(temp);
            }
        }

        listRank.Reposition();
    }


    public void LoginClick()
    {
        GetComponent<FaceBookManager>().Login();
    }

    public void ShowView(VIEW pView)
    {
        // The array order must match the VIEW values: LOADING=0, LOGIN=1, RANKING=2. The loop is
        // fixed at 3, so a new view needs both an enum value and an array entry.
        GameObject[] views = new GameObject[]{loadingView, loginView, rankView};
        for(int i = 0; i < 3; i++)
        {
            if(i == (int)pView)
                views[i].SetActive(true);
            else
                views[i].SetActive(false);
        }
    }
}
