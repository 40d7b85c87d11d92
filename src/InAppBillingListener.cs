using System.Collections.Generic;
using P31;
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Sits on the GlobalMain object and hands each billing result of the plugin to GlobalMain's
/// IABListenerInterface.
/// </summary>
public class InAppBillingListener : MonoBehaviour
{
	private IABListenerInterface mListener;

	void OnEnable()
	{
		// GlobalMain must already be on this object when it is enabled.
		mListener = GetComponent<GlobalMain>();
		GoogleIABManager.billingSupportedEvent += BillingSupported;
		GoogleIABManager.queryInventorySucceededEvent += InventoryReceived;
		GoogleIABManager.queryInventoryFailedEvent += InventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseRefundedEvent += PurchaseRefunded;
		GoogleIABManager.purchaseCancelledEvent += PurchaseCancelled;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
	}

	void OnDisable()
	{
		// The events are static and outlive this object, so each handler is removed when it is
		// disabled.
		GoogleIABManager.billingSupportedEvent -= BillingSupported;
		GoogleIABManager.queryInventorySucceededEvent -= InventoryReceived;
		GoogleIABManager.queryInventoryFailedEvent -= InventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseRefundedEvent -= PurchaseRefunded;
		GoogleIABManager.purchaseCancelledEvent -= PurchaseCancelled;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
	}

	void BillingSupported(bool isSupported)
	{
		mListener.InAppBillingSupportEent(isSupported);
	}

	// Items the store reports as already owned or refunded are settled as on a new purchase.
	void InventoryReceived(List<GooglePurchase> purchases)
	{
		// An empty list settles nothing.
		foreach (GooglePurchase purchase in purchases)
		{
			if (purchase.purchaseState == GooglePurchaseState.Refunded)
				mListener.InInitAppProductRefund(purchase.productId, purchase.originalJson);
			else
				mListener.InInitAppProductPurchase(purchase.productId, purchase.originalJson);
		}
	}

	/// <summary>
	/// The error text is dropped; only the failure is passed on.
	/// </summary>
	void InventoryFailed(string error)
	{
		mListener.InAppQueryInventoryFailedEvent();
	}

	void PurchaseSucceeded(GooglePurchase purchase)
	{
		// The bool results of the listener are ignored here and below.
		mListener.InAppProductPurchase(purchase.productId, purchase.originalJson);
	}

	void PurchaseRefunded(GooglePurchase purchase)
	{
		mListener.InAppProductRefund(purchase.productId, purchase.originalJson);
	}

	void PurchaseCancelled(string error)
	{
		mListener.InAppProductCancelled();
	}

	void PurchaseFailed(string error)
	{
		mListener.InAppPurchaseFailedEvent();
	}
}
