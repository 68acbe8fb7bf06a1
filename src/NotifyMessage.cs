/*
 * Sets a notice's text, shows it, and after two seconds hides it and returns it to NotifyManager's
 * pool.
 */
using UnityEngine;

public class NotifyMessage : MonoBehaviour {
    private UILabel label;
	// Use this for initialization
	public void Init (string message) {
        gameObject.SetActive(true);
        label = GetComponent<UILabel>();
        label.text = message;
        // One delayed call per Init. Reuse through the pool calls Init again, which schedules a
        // new one.
        Invoke("Deactive", 2f);
	}
    private void Deactive()
    {
        gameObject.SetActive(false);
        NotifyManager.instance.AddPool(gameObject);
    }

}
