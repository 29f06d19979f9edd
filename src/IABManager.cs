/*
 * Wraps the Prime31 Google IAB plugin in one persistent MonoBehaviour. Its static methods start
 * inventory queries, purchases and consumes, and plugin events come back to instance handlers that
 * are subscribed only while the object is enabled. A successful purchase, and each owned item
 * found by an inventory query, is passed to the last callback given to PurchaseProduct, marked as
 * a limited package where it applies, and sent to the game server through PlayerInfo. When the
 * server reply has ERROR 0 or -504, the sale is logged with its shop price and player data is
 * refreshed. A failed purchase tells the player and may update the limited package time on the
 * server.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class IABManager : MonoBehaviour {

	/// <summary>
	/// Callback for a purchase outcome, where info is the GooglePurchase on success or the error
	/// string on failure.
	/// </summary>
	public delegate void OnPurchaseResult(bool success , object info);

	/// <summary>
	/// Holds the first instance to wake, and later copies destroy themselves in Awake so that
	/// plugin events are handled only once.
	/// </summary>
	private static IABManager _Instance;
	/// <summary>
	/// Holds only one callback, which each PurchaseProduct call replaces; it stays set after it
	/// fires, so inventory results also reach it.
	/// </summary>
	private static OnPurchaseResult purchaseResult;

	void OnEnable()
	{
		// Listen to all events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void Awake ()
	{
		// Because this object survives scene loads, the plugin is initialized only once.
		if (_Instance == null) {
			_Instance = this;
			DontDestroyOnLoad (gameObject);

			//初始化
			Initialize ();
		} else {
			Destroy (gameObject);
		}
	}

	void Initialize ()
	{
		string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
		GoogleIAB.init (publicKey);
	}

	public static void QueryInventory(List<string> list)
	{
		string[] productIds = list.ToArray();
		GoogleIAB.queryInventory( productIds );
	}

	public static void PurchaseProduct(string productID, OnPurchaseResult onResult = null){
		purchaseResult = onResult;
		GoogleIAB.purchaseProduct( productID, productID );
	}

	public static void ConsumeProduct(string productID){
		GoogleIAB.consumeProduct( productID );
	}

	public static void RestoreCompletedTransactions(){

	}

	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		// Each owned purchase is delivered as if it were just bought, and localpackage gives the
		// server callback its own variable instead of the single foreach variable that every
		// iteration shares under this C# version.
		foreach (var package in purchases) {	
			var localpackage = package;
			if(purchaseResult != null) purchaseResult.Invoke(true , localpackage);
			// package06 and package07 take the limited-package path, which sets the bought flag,
			// hides the icon if it is shown and stops the icon timer.
			if(localpackage.productId.Equals("package06") || localpackage.productId.Equals("package07")){
				UIManager.Instance.m_LimitpackageBuyCheck = true;
				if(UIManager.Instance.m_LimitPackageIcon.activeSelf){
					UIManager.Instance.m_LimitPackageIcon.SetActive(false);
					UIManager.Instance.Timecheck.StartIconActive = false;
				}
			}
			PlayerInfo.Instance.BuyShopItem(localpackage, delegate(HttpNetwork.Packet p, bool success) {
				// ERROR 0 and -504 are both handled as delivered, and any other code shows the
				// player nothing.
				if(p.ERROR == 0 || p.ERROR == -504)
				{
					UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~ConcludePurchasedItem"), null);
					SendBillLog(localpackage.productId);
					PlayerInfo.Instance.CharacterList(null);
				}
			});
		}
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}

	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}

	void SendBillLog(string productID)
	{
		// Looks up the price by product id, so an id missing from m_ShopInfoTable is logged with
		// price 0.
		GameInfo.ShopInfo shopInfo = Array.Find(GameInfo.m_ShopInfoTable,(GameInfo.ShopInfo i) => {return i.productID == productID;});
		BillLog.SendLog(productID, shopInfo != null ? shopInfo.price : 0) ;
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		// The caller's callback runs before the server has confirmed delivery.
		if(purchaseResult != null) purchaseResult.Invoke(true , purchase);
		if(purchase.productId.Equals("package06") || purchase.productId.Equals("package07")){
			UIManager.Instance.m_LimitpackageBuyCheck = true;
			if(UIManager.Instance.m_LimitPackageIcon.activeSelf){
				UIManager.Instance.m_LimitPackageIcon.SetActive(false);
				UIManager.Instance.Timecheck.StartIconActive = false;
			}
		}
		PlayerInfo.Instance.BuyShopItem(purchase, delegate(HttpNetwork.Packet p, bool success) { 
          if(p.ERROR == 0 || p.ERROR == -504)
		  {
              SendBillLog(purchase.productId);
			  SoundManager.Instance.SoundPlay("Money_Get", -1);
			  UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~storecomplete"), null);
              UIManager.Instance.m_CashStore.Init();
              // The wait message closes only after the character list returns, and TreasureList
              // then refreshes with no callback.
              PlayerInfo.Instance.CharacterList(delegate(HttpNetwork.Packet pp, bool successs) {
                    UIManager.ShowWaitMessage(false, false);
                    PlayerInfo.Instance.TreasureList(null);
              });
          }
        });
		
	}

	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
		// The callback gets the error string as its info.
		if(purchaseResult != null) purchaseResult.Invoke(false , error);
		UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~PurchaseFailed"), null);
		UIManager.ShowWaitMessage(false, false);
		// Updates the offer timer only when a limited package index is set and the icon click flag
		// is not set, and redraws the timer icon only if the server update succeeds.
		if(!UIManager.Instance.m_LimitPackageIconClickCheck && UIManager.Instance.packageIndex != 0 ){
			PlayerInfo.Instance.LimitPackageItemTimeUpdate(UIManager.Instance.packageIndex , delegate (HttpNetwork.Packet p, bool success) {
				if(success){
					UIManager.Instance.LimitTimeIcon();
				}
			});
		};
		
	}

	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
}
