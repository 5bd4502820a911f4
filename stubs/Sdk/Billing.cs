// Stand-in for the app store's billing: it answers unpaid unless a test sets it to pay.
using System;
using UnityEngine;

public static class Billing
{
    public static event Action<string> PurchaseSucceeded;   // the scene hands it Shop.ShopManager.OnPurchaseSuccess

    static bool paid;

    public static void SetPaidForTest(bool paid) { Billing.paid = paid; }

    public static void Purchase(string sku)
    {
        if (!paid)
        {
            Debug.Log("Billing: store answered unpaid for " + sku);
            return;
        }
        Debug.Log("Billing: purchase of " + sku + " paid");
        if (PurchaseSucceeded != null) PurchaseSucceeded(sku);
    }
}
