/*
 * Shop consumables whose owned count is stored in PlayerPrefs under the item id's name. OnBuy
 * checks the cap and the player's coins, charges them and records the purchase. Use consumes one
 * item. The static Add and CanAdd work on the stored count directly, so an existing instance needs
 * Refresh to see their changes.
 */
using UnityEngine;

public class ItemData{
    public enum ItemID
    {
        HEALTH,MANA
    }
    public ItemID id;
    public const float MAX_BOUGHT = 5;
    private int price;
    private int boughtCount;
    public ItemData(ItemID pId)
    {
        id = pId;
        switch (id)
        {
            case ItemID.HEALTH:
                // Both items share the same base price.
                price = 200;
                break;
            case ItemID.MANA:
                price = 200;
                break;
        }

        // Reads the count under the enum name, such as "HEALTH". A missing key counts as zero.
        boughtCount = PlayerPrefs.GetInt(id.ToString(), 0);
    }

    public int GetPrice()
    {
        
        // Each owned copy adds one base price. With 2 owned: 200 + 200*2 = 600.
        return price + price*boughtCount;
    }

    public int Count()
    {
        return boughtCount;
    }

    public void Refresh()
    {
        boughtCount = PlayerPrefs.GetInt(id.ToString(), 0);
    }

    public void Use()
    {
        // Never drops below zero, even when nothing is owned.
        boughtCount = Mathf.Max(boughtCount - 1, 0);
        PlayerPrefs.SetInt(id.ToString(), boughtCount);
        PlayerPrefs.Save();

    }

    public static void Add(ItemID pId)
    {
        int ItemCount = PlayerPrefs.GetInt(pId.ToString(), 0);
        // Increments without checking MAX_BOUGHT. Callers use CanAdd for that.
        ItemCount += 1;
        PlayerPrefs.SetInt(pId.ToString(), ItemCount);
        PlayerPrefs.Save();
    }

    public static bool CanAdd(ItemID pId)
    {
        int ItemCount = PlayerPrefs.GetInt(pId.ToString(), 0);
        // With a cap of 5, counts 0 to 4 may be added and 5 or more may not.
        if (ItemCount >= MAX_BOUGHT)
        {
            return false;
        }
        return true;
    }

    public bool OnBuy()
    {
        if (boughtCount < MAX_BOUGHT)
        {
            // The price is computed from the count before the increment. With 1 owned, the buyer
            // pays 400 and the count becomes 2.
            if (PlayerProperties.instance.GetPlayerData().GetCoin() >= GetPrice())
            {
                PlayerProperties.instance.GetPlayerData().DecreaseCoin(GetPrice());
                boughtCount++;
                PlayerPrefs.SetInt(id.ToString(), boughtCount);
                PlayerPrefs.Save();
                GoogleAnalytics.instance.LogEvent("Button", "Buy " + id.ToString(), "1", 0);
                return true;
            }
        }
        return false;
    }
}
