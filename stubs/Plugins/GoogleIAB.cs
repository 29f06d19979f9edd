// Stand-in for the Prime31 Google IAB billing plug-in: billing is supported, the inventory is empty and every purchase fails as cancelled.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.OnBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.OnQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		GoogleIABManager.OnPurchaseFailed("User canceled. (response: 1:User Canceled)");
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.OnConsumePurchaseFailed("Item not owned. (response: 8:Item not owned)");
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void OnBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}

	internal static void OnConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
			consumePurchaseFailedEvent(error);
	}
}

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string purchaseToken;
	public string originalJson;
	public string signature;
}

public class GoogleSkuInfo
{
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(obj);
		}
	}
}
