/*
 * Passes the button's pressed state to the player controller every frame.
 */
using UnityEngine;

public class BtSpeedUp : MonoBehaviour {

	bool pressedState = false;
	PLayerController player;

	void Update()
	{
		// Skipped in the Windows editor; the first frame only fetches the controller.
		if(Application.platform != RuntimePlatform.WindowsEditor)
		{
			if(player == null)
			{
				player = GameManager.instance.player.GetComponent<PLayerController>();
			}
			else
			{
				player.SetSpeedUp(pressedState);
			}
		}
	}

	void OnPress(bool pressed)
	{
		if(pressed)
		{
			pressedState = true;
		}	
		else
		{
			pressedState = false;
		}
	}
}
