/*
 * Plays the hero-unlock sequence on this panel. Init activates the panel, spawns the chosen hero
 * model as a child, grows it from zero to 200 scale over 0.5 s and starts the effect. One second
 * later UnLock shows a notice, whitens the model and unlocks its player data. After three more
 * seconds CanBack sets isUnlock, and only then does OnBack remove the model, hide the panel and
 * return the game to PLAY.
 */
using UnityEngine;

public class UIUnlock : MonoBehaviour
{
    private GameObject unlock;
    public Xft.XffectComponent effect;
    private bool isUnlock;


	// Use this for initialization
	void Start () {
        effect.Initialize();
	}
	
    /// <summary>
    /// Only ARCHER, WIZARD and ASSASSIN are handled. Any other type, KNIGHT included, activates the
    /// panel but spawns no model and never schedules UnLock, so OnBack can't close the panel.
    /// </summary>
    public void Init(PlayerData.PLAYER_TYPE pType)
    {
        gameObject.SetActive(true);
        switch(pType)
        {
            case PlayerData.PLAYER_TYPE.ARCHER:
                unlock = Instantiate(Resources.Load("Player/Elf"),Vector3.zero,Quaternion.Euler(0,180,0)) as GameObject;
                unlock.tag = "Untagged";
                unlock.transform.parent = transform;
                // Gravity is turned off so the rigidbody doesn't pull the model down while it is
                // on display.
                unlock.rigidbody.useGravity = false;
                // Placed 175 units below the panel's origin, then scaled up from zero by the tween
                // below.
                unlock.transform.localPosition = Vector3.up*-175;
                unlock.transform.localScale = Vector3.zero;
                LeanTween.scale(unlock, new Vector3(200f, 200f, 200f), 0.5f);
                effect.Active();
                // UnLock relies on unlock having been set by this case, so it must stay scheduled
                // after the spawn.
                Invoke("UnLock",1f);
                break;
            case PlayerData.PLAYER_TYPE.WIZARD:
                unlock = Instantiate(Resources.Load("Player/Magician"),Vector3.zero,Quaternion.Euler(0,180,0)) as GameObject;
                unlock.tag = "Untagged";
                unlock.transform.parent = transform;
                unlock.rigidbody.useGravity = false;
                unlock.transform.localPosition = Vector3.up*-175;
                unlock.transform.localScale = Vector3.zero;
                LeanTween.scale(unlock, new Vector3(200f, 200f, 200f), 0.5f);
                effect.Active();
                Invoke("UnLock",1f);
                break;
            case PlayerData.PLAYER_TYPE.ASSASSIN:
                unlock = Instantiate(Resources.Load("Player/Assassin"),Vector3.zero,Quaternion.Euler(0,180,0)) as GameObject;
                unlock.tag = "Untagged";
                unlock.transform.parent = transform;
                unlock.rigidbody.useGravity = false;
                unlock.transform.localPosition = Vector3.up*-175;
                unlock.transform.localScale = Vector3.zero;
                LeanTween.scale(unlock, new Vector3(200f, 200f, 200f), 0.5f);
                effect.Active();
                Invoke("UnLock",1f);
                break;
        }

    }

    private void CanBack()
    {
        isUnlock = true;
    }

    public void UnLock()
    {
        
        GameManager.instance.ShowNotify(CustomLocalization.Get("unlock_hero"));
        unlock.GetComponent<PLayerController>().SetColor(Color.white);
        unlock.GetComponent<PLayerController>().GetPlayerData().Unlock();
        // Back presses are ignored until about four seconds after Init: 1 s before UnLock and 3 s
        // after it.
        Invoke("CanBack",3);
    }

    /// <summary>
    /// Until CanBack has run, this does nothing.
    /// </summary>
    public void OnBack()
    {
        if(isUnlock)
        {
            Destroy(unlock);
            isUnlock = false;
            gameObject.SetActive(false);
            GameManager.instance.state = GameManager.GAME_STATE.PLAY;
        }
    }
}
