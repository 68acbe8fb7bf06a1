/*
 * Shows the store price of one of four coin packs: type indexes id, Android uses a lowercase id,
 * and the text comes from IAPManager's listItem.
 */
using UnityEngine;

public class ButtonPurchase : MonoBehaviour
{
		public enum PRICE_TYPE
		{
				WOOD,
				IRON,
				SILVER,
				GOLD
		}

		public UILabel price;
		public PRICE_TYPE type;

		string[] id = new string[] {"Coin5","Coin10","Coin50","Coin100"};

		void Start ()
		{
				string productId = id [(int)type];
				if (Application.platform == RuntimePlatform.Android) {
						productId = productId.Replace ("C", "c");
				}
				string priceText = IAPManager.instance.listItem [productId];
				Debug.Log("ssss " + priceText);
				price.text = priceText;
		}
}
