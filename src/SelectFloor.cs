/*
 * Steps the shared MenuController.selectFloor up to the saved highest floor or down to 1, saving
 * it under SelectFloor and showing it on the label after each press.
 */
using UnityEngine;

	public class SelectFloor : MonoBehaviour 
	{
		public UILabel floor;
		int floorMax;
		
		void Start()
		{
			// Falls back to 1 when no Floor value has been saved.
			floorMax = PlayerPrefs.GetInt("Floor",1);
			ChangeFloor();
		}
		
		public void Add()
		{
			if(MenuController.selectFloor < floorMax)
			{
				MenuController.selectFloor ++;
			}
			ChangeFloor();
		}
		public void Minus()
		{
			if(MenuController.selectFloor > 1)
			{
				MenuController.selectFloor --;
			}
			ChangeFloor();
		}
		
		void ChangeFloor()
		{
			PlayerPrefs.SetInt("SelectFloor",MenuController.selectFloor);
			floor.text = MenuController.selectFloor.ToString();
		}
		
		public void Deactive()
		{
			gameObject.SetActive(false);
		}
	}
