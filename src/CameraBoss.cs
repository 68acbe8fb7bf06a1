/*
 * Runs the boss-room intro cutscene on its own camera: Init hides the main camera and game view,
 * shows the gate, closes the door after 1 second and switches to the boss view after 2. In the
 * boss view Update dollies and then orbits the target until 10 seconds after Init, when
 * CloseCamera restores the main camera, game view and columns and unpauses the game. Skip ends the
 * cutscene at once, and ViewDoorEnd plays a shorter gate shot that opens the door instead.
 */
using UnityEngine;

public class CameraBoss : MonoBehaviour {

    public GameObject[] columes;
    private enum STATE {
        VIEW_DOOR,
        VIEW_BOSS
    }
    private STATE state;

    private Vector3 target;
    private Vector3 gateTarget;
    private float time;
    private bool isRotate;
    private Camera mainCam;

    private Door door;

    private Vector3 bossPos;

    private float vRotate;

	public void Init(Vector3 pTarget, Vector3 gatePos) {
        target = pTarget + Vector3.up ;
        gateTarget = gatePos + Vector3.up;
        
        time = Time.time;
        gameObject.SetActive(true);
        GameManager.instance.gameView.SetActive(false);
        mainCam = Camera.main;
        mainCam.gameObject.SetActive(false);
        state = STATE.VIEW_DOOR;
        door = FindObjectOfType<Door>();
        // The starting local position is kept so ViewBoss can return the camera to it after the
        // fixed gate shot moves it.
        bossPos = transform.localPosition;
        ViewDoor();
	}

    public void CloseContinue(Vector3 pTarget, Vector3 gatePos)
    {
        door = FindObjectOfType<Door>();

        CloseDoor();
    }
	
	// Update is called once per frame
	void Update () {
        if (state == STATE.VIEW_BOSS)
        {
            transform.LookAt(target);
            // Both time windows count from the moment stored in Init, not from when ViewBoss ran,
            // and ViewBoss starts about 2 seconds after Init.
            if (time + 2 > Time.time)
            {
                transform.position += transform.forward * Time.deltaTime;
                return;
            }
            if (time + 10 > Time.time)
            {
                // vRotate is tweened from 90 down to 30 degrees per second over 5 seconds, so the
                // orbit slows as it goes.
                transform.RotateAround(target, Vector3.up, vRotate * Time.deltaTime);
                transform.position += transform.forward * Time.deltaTime / 2f;
                GameManager.instance.btSkip.SetActive(true);
                
                return;
            }
            CloseCamera();
        }   
	}

    private void SetVisibleColume(bool visible) {
        for (int i = 0; i < columes.Length; i++) {
            columes[i].SetActive(visible);
        }
    }

    public void ViewDoor() {
        AudioManager.PlaySound("door_close");
        state = STATE.VIEW_DOOR;
        transform.localPosition = new Vector3(-1.127319f, 1.057631f, -1.408283f);
        transform.LookAt(gateTarget);
        Invoke("CloseDoor", 1f);
        Invoke("ViewBoss", 2f);
    }

    public void ViewDoorEnd() {
        state = STATE.VIEW_DOOR;
        transform.localPosition = new Vector3(-1.127319f, 1.057631f, -1.408283f);
        transform.LookAt(gateTarget);
        gameObject.SetActive(true);
        GameManager.instance.gameView.SetActive(false);
        // mainCam is fetched here as well so CloseCamera, invoked 2 seconds later, can re-enable
        // it even if Init never ran.
        mainCam = Camera.main;
        mainCam.gameObject.SetActive(false);
        Invoke("OpenDoor", 1f);
        Invoke("CloseCamera", 2f);
    }

    private void CloseCamera() {
        gameObject.SetActive(false);
        GameManager.instance.PauseGame(false);
        mainCam.gameObject.SetActive(true);
        GameManager.instance.gameView.SetActive(true);
        GameManager.instance.btSkip.SetActive(false);

        SetVisibleColume(true);
    }
    public void CloseDoor()
    {
        GameManager.instance.player.GetComponent<PLayerController>().StopMoving();
        door.Close();
    }
    public void OpenDoor()
    {
        door.Open();
    }
    public void ViewBoss()
    {
        state = STATE.VIEW_BOSS;
        camera.fieldOfView = 75f;
        transform.localEulerAngles = new Vector3(12.58f, 0f, 0f);
        transform.localPosition = bossPos;
        LeanTween.value(gameObject, UpdateValue, 90f, 30f, 5f);
        SetVisibleColume(false);
    }

    private void UpdateValue(float t)
    {
        vRotate = t;
    }
    public void Skip() {
        SkeKing ske = FindObjectOfType<SkeKing>();
		if (ske != null) {
			ske.Skip ();
		} else {
			// Without a SkeKing in the scene, the parent of this camera must carry a Room.
			transform.parent.GetComponent<Room>().Sumond();
		}
        gameObject.SetActive(false);
        GameManager.instance.PauseGame(false);
        mainCam.gameObject.SetActive(true);
        GameManager.instance.gameView.SetActive(true);
        GameManager.instance.btSkip.SetActive(false);
        
        SetVisibleColume(true);
    }
}
