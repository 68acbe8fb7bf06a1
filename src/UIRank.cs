/*
 * Fills one leaderboard row with rank, name and score, then polls once a second for the friend's
 * avatar texture. Polling begins 1 s after Init and stops once FaceBookManager.friendImages holds
 * a texture for the stored id.
 */
using UnityEngine;

public class UIRank : MonoBehaviour
{
    public UILabel rank;
    public UILabel name;
    public UILabel score;
    public UITexture avatar;

    private Texture avatarImg;
    private string id;

	// Use this for initialization
	void Start ()
    {
	}

    public void Init(string name, string score, string id, int rank)
    {
        // A rank of 3 is shown as "3.".
        this.rank.text = rank + ".";
        this.name.text = name;
        this.score.text = score;
        this.id = id;
        InvokeRepeating("TryToGetAvatar", 1,1);

    }

    public void TryToGetAvatar()
    {
        if(avatarImg == null)
            if(FaceBookManager.friendImages.TryGetValue(id, out avatarImg))
            {
                avatar.mainTexture = avatarImg;
                // With no method name, this cancels every pending Invoke on this component, which
                // here is only the avatar poll.
                CancelInvoke();
            }
    }
}
