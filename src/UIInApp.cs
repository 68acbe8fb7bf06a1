/*
 * Forwards four button clicks to the shared BillController instance and hides its own panel when
 * closed.
 */
using UnityEngine;

public class UIInApp : MonoBehaviour {
    BillController controller;
    public UILabel log;

	void Start () {
        this.controller = this.GetComponent<BillController>();
	}

    /// <summary>
    /// Deactivates the whole GameObject, so the panel and its children stop rendering and updating.
    /// </summary>
    public void Quit() {
        this.gameObject.SetActive(false);
    }

    public void WoodClick() {
        BillController.instance.WoodClick();

    }
    public void IronClick()
    {
        BillController.instance.IronClick();
    }
    public void SilverClick()
    {
        BillController.instance.SilverClick();
    }
    public void GoldenClick()
    {
        BillController.instance.GoldenClick();
    }
}
