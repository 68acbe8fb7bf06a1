/*
 * Shows stacked floating text notices. Messages are reused from a pool before new ones are
 * created. NotifyMessage hides each one after two seconds and hands it back through AddPool. Start
 * must run first, since it sets the static instance and creates both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotifyManager : MonoBehaviour {
    public static NotifyManager instance;
    public GameObject textPrefab;
    /// <summary>
    /// Inactive messages waiting for reuse.
    /// </summary>
    private List<GameObject> listMessage;
    /// <summary>
    /// Messages on screen, oldest first.
    /// </summary>
    private List<GameObject> listActive;
	// Use this for initialization
	void Start () {
        instance = this;
        listMessage = new List<GameObject>();
        listActive = new List<GameObject>();
	}

    public void AddNotify(string text)
    {
        GameObject message;
        if (listMessage.Count > 0)
        {
            message = listMessage[0];
            listMessage.RemoveAt(0);
        }
        else
        {
            // Creates a new child only when the pool is empty.
            message = NGUITools.AddChild(gameObject, textPrefab);
        }
        message.GetComponent<NotifyMessage>().Init(text);
        message.transform.localPosition = Vector3.zero;
        for (int i = 0; i < listActive.Count; i++)
        {
            // The newest message sits at zero and older ones shift up by 25 units per step. With
            // two already active, the first moves to 50 and the second to 25.
            listActive[i].transform.localPosition = Vector3.up * 25f * (listActive.Count - i);
        }
        listActive.Add(message);
    }
    public void AddPool(GameObject obj)
    {
        listMessage.Add(obj); 
        listActive.Remove(obj);
    }
}
