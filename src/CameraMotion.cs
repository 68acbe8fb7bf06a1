/*
 * Plays the floor-exit shot: the action camera flies to camPoint over 1.5 seconds facing the
 * player, who then vanishes with an effect before the Play scene reloads one floor higher.
 */
using UnityEngine;

public class CameraMotion : MonoBehaviour {
    
    public Transform forcusTarget;
    public Transform camPoint;
    
    public GameObject actionCam; 
    public GameObject effectLeave;
    void Start()
    {   
		GameManager.instance.player.transform.position = forcusTarget.position;
        actionCam.SetActive(true);
        
        LeanTween.move(actionCam, camPoint.position, 1.5f);
        Invoke("Leaving", 1.5f); 
        GameManager.instance.gameView.SetActive(false);
        GameManager.instance.btSkip.SetActive(true);
    }
	
    private void Leaving()
    {
        // The notice shows the floor before it is incremented, so floor 3 reads 3.
        GameManager.instance.board.ShowNotify(CustomLocalization.Get("next_level").Replace("[NUMBER]", GameManager.floor.ToString()));
        effectLeave.transform.position = GameManager.instance.player.transform.position - Vector3.up * 0.8f;
        effectLeave.SetActive(true);
        GameManager.instance.player.gameObject.SetActive(false);
        Invoke("NextFloor", 1f);
    }
    private void NextFloor()
    { 
        GameManager.floor++;
        Application.LoadLevel("Play");
    }

    void Update()
    {
        actionCam.transform.LookAt(forcusTarget.position);
    }

    public void Skip() {
        // Cancelling pending Leaving and NextFloor calls keeps the floor from being incremented
        // twice.
        CancelInvoke();
        NextFloor();
    }
}
