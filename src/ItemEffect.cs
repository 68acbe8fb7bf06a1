/*
 * Plays the pickup animation for a collected treasure. A pooled ItemCollectedEffect is parented
 * here and tweened for one second toward the slot for the treasure type, and one second later the
 * matching Add method applies the reward. Health and mana add a stored item and refresh its
 * ButtonItem; strength and shield buff the player and show a localized notice.
 */
using UnityEngine;

public class ItemEffect : MonoBehaviour {
	/// <summary>
	/// Slot order is 0 strength, 1 shield, 2 health, 3 mana, so this needs at least four entries.
	/// </summary>
	public Transform[] itemPosition;
	public void Init(TresureController.TRESTURE_VALUE value){
		Transform item=PathologicalGames.PoolManager.Pools["Effect"].Spawn("ItemCollectedEffect");
		item.parent=transform;
        item.localPosition = Vector3.zero;
        switch (value)
        {
            case TresureController.TRESTURE_VALUE.HEALTH:
            LeanTween.move(item.gameObject, itemPosition[2].position, 1);
            // The one-second delay equals the tween length, so the reward lands when the effect
            // arrives.
            Invoke("AddHealth",1);
			break;
            case TresureController.TRESTURE_VALUE.MANA:
            LeanTween.move(item.gameObject, itemPosition[3].position, 1);
                Invoke("AddMana", 1);
			break;
            case TresureController.TRESTURE_VALUE.STRENGTH:
            LeanTween.move(item.gameObject, itemPosition[0].position, 1);
                Invoke("AddAttack", 1);
			break;
            case TresureController.TRESTURE_VALUE.SHIELD:
            LeanTween.move(item.gameObject, itemPosition[1].position, 1);
                Invoke("AddShield", 1);
			break;
		}
	}
	private void AddHealth(){
		ItemData.Add (ItemData.ItemID.HEALTH);
		ButtonItem[] items=FindObjectsOfType<ButtonItem>();
		// Only the first ButtonItem found with this ID is refreshed.
		for (int i=0; i<items.Length; i++) {
            if (items[i].index ==  ItemData.ItemID.HEALTH)
            {
                items[i].Refresh();
					break;
            }
				}
	}
    private void AddMana()
    {
        ItemData.Add(ItemData.ItemID.MANA);
        ButtonItem[] items = FindObjectsOfType<ButtonItem>();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].index == ItemData.ItemID.MANA)
            {
                items[i].Refresh();
                break;
            }
        }
    }
	private void AddAttack(){
		GameManager.instance.player.GetComponent<PLayerController>().EffectItem(TresureController.TRESTURE_VALUE.STRENGTH);
        GameManager.instance.ShowNotify(CustomLocalization.Get("attack_increase"));
	}
	private void AddShield(){
        GameManager.instance.player.GetComponent<PLayerController>().EffectItem(TresureController.TRESTURE_VALUE.SHIELD);
        GameManager.instance.ShowNotify(CustomLocalization.Get("defense_increase"));
	}
}
