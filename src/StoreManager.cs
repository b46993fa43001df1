/*
 * Wraps the billing library for one remove-ads product behind a lazily created instance, whose
 * first access subscribes to the biller events and initialises it. Ownership is checked first,
 * then a restore is tried, and a failed restore starts a new purchase. Results reach the caller
 * only through the callback from SetPurchaseCallback.
 */
using UnityEngine;

public class StoreManager
{
		public void Init ()
		{
				ads = AdsManager.Instance;

				Unibiller.onBillerReady += OnBillerReady;
				Unibiller.onPurchaseComplete += OnPurchaseComplete;
				Unibiller.onPurchaseFailed += OnPurchaseFailed;
				Unibiller.onTransactionsRestored += OnTransactionsRestored;

				Unibiller.Initialise ();
		}

		void DoCallback (bool success)
		{
				// With no callback set, results are dropped.
				if (purchaseCallback != null) {
						purchaseCallback (success);
				}
		}

		void OnBillerReady (UnibillState state)
		{
		}
		void OnPurchaseComplete (PurchasableItem item)
		{
				// Any completed purchase removes ads, whichever item it was.
				ads.RemoveAds ();
				DoCallback (true);
		}
	
		void OnPurchaseFailed (PurchasableItem item)
		{
				DoCallback (false);
		}

		void OnTransactionsRestored (bool success)
		{
				if (success) {
						ads.RemoveAds ();
						DoCallback (true);
				} else {
						// A failed restore falls back to buying the item, so RestorePurchase can
						// also open a purchase.
						Unibiller.initiatePurchase (REMOVE_ADS_ID, string.Empty);
				}
		}

		void AdsAlreadyRemoved ()
		{
				ads.RemoveAds ();
				DoCallback (true);
		}

		public void PurchaseAdRemoval ()
		{
				int _purchaseCount = Unibiller.GetPurchaseCount (REMOVE_ADS_ID);

				// A count above zero means the item is owned, so no store request is made.
				if (_purchaseCount > 0) {
						//Purchase already made
						AdsAlreadyRemoved ();
						return;
				}

				Unibiller.restoreTransactions ();
		}

		public void RestorePurchase ()
		{
				Unibiller.restoreTransactions ();
		}

		#region API

		public delegate void OnPurchaseCallback (bool success);

		public void SetPurchaseCallback (OnPurchaseCallback callback)
		{
				purchaseCallback = callback;
		}

		public string GetItemPrice ()
		{
				return Unibiller.GetPurchasableItemById (REMOVE_ADS_ID).localizedPriceString;
		}

		#endregion

		AdsManager ads;
		OnPurchaseCallback purchaseCallback;

		string REMOVE_ADS_ID = "com.zenvalin.kakaataka.removeadsforever";

		//Singleton Access
		protected StoreManager ()
		{
		}

		static StoreManager _instance = null;

		public static StoreManager Instance {
				get {
						if (_instance == null) {
								_instance = new StoreManager ();
								_instance.Init ();
						}

						return _instance;
				}
		}
}
