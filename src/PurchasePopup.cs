/*
 * A message popup that ignores clicks during its first two seconds. After that, a click destroys
 * it.
 */
using UnityEngine;

public class PurchasePopup : MonoBehaviour {
    public UILabel message;
    private float timeClick;
    public void Init(string mess)
    {
        message.text = mess;
    }

    void Start()
    {

        // The two-second guard is measured from when the popup starts, not from Init.
        timeClick = Time.time;
    }
    public void OnClick()
    {
        if (Time.time - timeClick > 2f)
        {
            Destroy(gameObject);
        }
    }


}
