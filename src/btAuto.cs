/*
 * Toggles the game's auto mode and swaps the button sprite to match.
 */
using UnityEngine;

public class BtAuto : MonoBehaviour {
    public void OnClickBt()
    {
        GameManager.instance.autoMode = !GameManager.instance.autoMode;
        if (GameManager.instance.autoMode)
        {
            // Setting the button's normalSprite as well as the sprite keeps the button showing
            // this image when it returns to its normal state.
            this.GetComponent<UISprite>().spriteName = "goldb_normal";
            GetComponent<UIButton>().normalSprite = "goldb_normal";
        }
        else
        {
            this.GetComponent<UISprite>().spriteName = "goldb_pushed";
            GetComponent<UIButton>().normalSprite = "goldb_pushed";
        }
    }
}
