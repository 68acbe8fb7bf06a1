/*
 * Item button: shows the owned count for index, and OnUse applies a health or mana item to a
 * living player and consumes one.
 */
using UnityEngine;

public class ButtonItem : MonoBehaviour {

	public ItemData.ItemID index;
	public UILabel count;
	
	private ItemData data;

	void Start () {
		data = new ItemData(index);
		count.text = data.Count().ToString();
	}


	public void OnUse()
	{
		if(data.Count() > 0 && !GameManager.instance.player.IsDead())
		{
			switch(index)
			{
			case ItemData.ItemID.HEALTH:
				GameManager.instance.player.GetComponent<PLayerController>().EffectItem(TresureController.TRESTURE_VALUE.HEALTH);
				break;
			case ItemData.ItemID.MANA:
				GameManager.instance.player.GetComponent<PLayerController>().EffectItem(TresureController.TRESTURE_VALUE.MANA);
				break;
			}
			// Consumes one and redraws only after the effect is applied; Refresh re-reads the
			// stored count.
			data.Use();
			count.text = data.Count().ToString();

		}
	}

	public void Refresh()
	{
		data.Refresh();
		count.text = data.Count().ToString();
	}
}
