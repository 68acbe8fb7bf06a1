/*
 * Swings two door leaves open to 110 and -110 degrees or shut to 0 on local Y over half a second;
 * closing also turns on the effect.
 */
using UnityEngine;

public class Door : MonoBehaviour {
    public GameObject rightDoor;
    public GameObject leftDoor;
    public GameObject effect;
    void Start()
    {
 
    }
	public void Open() {
        LeanTween.rotateLocal(rightDoor, new Vector3(0, 110f, 0), 0.5f).setEase(LeanTweenType.easeInQuart);
        LeanTween.rotateLocal(leftDoor, new Vector3(0, -110f, 0), 0.5f).setEase(LeanTweenType.easeInQuart);
    }

    public void Close(){
        LeanTween.rotateLocal(rightDoor, new Vector3(0,0,0), 0.5f).setEase(LeanTweenType.easeInQuart);
        LeanTween.rotateLocal(leftDoor, new Vector3(0,0,0), 0.5f).setEase(LeanTweenType.easeInQuart);
        // 0.5 seconds matches the closing tween, so the effect appears as the leaves shut.
        Invoke("ActiveEffect", 0.5f);
    }

    private void ActiveEffect() {
        effect.SetActive(true);
    }
}
