// Stand-in for Prime31's Google Play billing plugin (GoogleIAB and its result events).
// It answers as a store whose player has not paid: billing supported, nothing owned, every
// purchase failed. Only a test's own call (testAnswer, testInventory) makes it report more.
using System;
using System.Collections.Generic;
using System.Linq;
using P31;
using UnityEngine;

namespace P31
{
    public enum GooglePurchaseState { Purchased, Canceled, Refunded }

    public class GooglePurchase
    {
        public string productId;
        public GooglePurchaseState purchaseState;
        public string originalJson = string.Empty;
    }
}

/// <summary>The results of the billing calls, raised as the store answers.</summary>
public static class GoogleIABManager
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<List<GooglePurchase>> queryInventorySucceededEvent;
    // The stand-in's store always answers the inventory query, so this never fires.
    public static event Action<string> queryInventoryFailedEvent { add { } remove { } }
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<GooglePurchase> purchaseRefundedEvent;
    public static event Action<string> purchaseCancelledEvent;
    public static event Action<string> purchaseFailedEvent;

    internal static void BillingSupported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }
    internal static void Inventory(List<GooglePurchase> owned) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(owned); }

    internal static void Answer(GooglePurchaseState? answer, string sku)
    {
        GooglePurchase purchase = new GooglePurchase { productId = sku, purchaseState = answer.GetValueOrDefault() };
        if (answer == null && purchaseFailedEvent != null)
            purchaseFailedEvent("the player has not paid: " + sku);
        else if (answer == GooglePurchaseState.Purchased && purchaseSucceededEvent != null)
            purchaseSucceededEvent(purchase);
        else if (answer == GooglePurchaseState.Refunded && purchaseRefundedEvent != null)
            purchaseRefundedEvent(purchase);
        else if (answer == GooglePurchaseState.Canceled && purchaseCancelledEvent != null)
            purchaseCancelledEvent(sku);
    }
}

public static class GoogleIAB
{
    /// <summary>Set only by a test: the store's answer to the next purchases; null fails them.</summary>
    public static GooglePurchaseState? testAnswer;
    /// <summary>Set only by a test: what the inventory reports as owned or refunded.</summary>
    public static List<GooglePurchase> testInventory = new List<GooglePurchase>();

    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB.init");
        GoogleIABManager.BillingSupported(true);
    }

    public static void queryInventory(string[] skus)
    {
        Debug.Log("GoogleIAB.queryInventory " + string.Join(",", skus));
        GoogleIABManager.Inventory(testInventory.Where(p => skus.Contains(p.productId)).ToList());
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB.purchaseProduct " + sku);
        GoogleIABManager.Answer(testAnswer, sku);
    }

    public static void unbindService()
    {
        Debug.Log("GoogleIAB.unbindService");
    }
}
