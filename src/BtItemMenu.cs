/*
 * Shop entry for one item: Start builds ItemData from index and shows its price and the owned
 * count against MAX_BOUGHT, and OnBuy refreshes both.
 */
using UnityEngine;

public class BtItemMenu : MonoBehaviour {

	public ItemData.ItemID index;

	public UILabel currentCount;
	public UILabel price;
	public GameObject effect;
	
	public ItemData data;

	void Start ()
	{
		data = new ItemData(index);
		price.text = data.GetPrice().ToString("n0");
		currentCount.text = CustomLocalization.Get("owned") +" " + data.Count() + "/" + ItemData.MAX_BOUGHT;
	}

	public void OnBuy()
	{
		// Only a successful buy plays the effect and redraws the labels; a refused one changes
		// nothing.
		if(data.OnBuy())
		{
			effect.SetActive(true);
			GameManager.ActiveParticle(effect.particleSystem);
			price.text = data.GetPrice().ToString("n0");
			currentCount.text = CustomLocalization.Get("owned") +" " + data.Count() + "/" + ItemData.MAX_BOUGHT;

		}
		else
		{
		}

	}

	void OnDisable()
	{
		effect.SetActive(false);
	}

}
