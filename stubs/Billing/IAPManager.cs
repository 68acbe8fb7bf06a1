// Stand-in for the in-app billing plugin's IAPManager (the store): the price text of each coin pack and a purchase call that
// answers unpaid, unless a test's own call SetPaidForTest(true) says the store took the payment.
using System;
using System.Collections.Generic;

public class IAPManager
{
    static IAPManager store;
    static bool paid;

    public static IAPManager instance { get { return store ?? (store = new IAPManager()); } }

    /// Product id -> price text.
    public Dictionary<string, string> listItem = new Dictionary<string, string>
    {
        { "Coin5", "$0.99" }, { "Coin10", "$1.99" }, { "Coin50", "$4.99" }, { "Coin100", "$9.99" },
    };

    public static void SetPaidForTest(bool isPaid)
    {
        paid = isPaid;
    }

    public void Purchase(string productId, Action<bool> done)
    {
        done(paid && listItem.ContainsKey(productId));
    }
}
