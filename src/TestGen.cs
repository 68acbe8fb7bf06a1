/*
 * Shows charView while pressed and hides it on release.
 */
using UnityEngine;

public class TestGen : MonoBehaviour {
    public GameObject charView;
    public void Press()
    {
        charView.SetActive(true);
    }
    public void Release()
    {
        charView.SetActive(false);
    }
}
