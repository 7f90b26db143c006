// Stand-in for the Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo), outside code that no registry serves; written from ShopManage's calls alone.
// It answers unpaid: the inventory holds no purchase and a purchase fails. Only a test's own
// call changes that (testSetOwned, testPayNext). Its answers arrive on a later frame, from
// GoogleIABManager's Update, never inside the call that asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase {
	public string productId;
}

public class GoogleSkuInfo {}

public class GoogleIAB {
	static string sPublicKey = null;
	static List<string> sOwned = new List<string>();
	static bool sPayNext = false;

	public static void init(string publicKey) { sPublicKey = publicKey; }

	public static void queryInventory(string[] skus) {
		if (sPublicKey == null) {
			GoogleIABManager.answer(() => GoogleIABManager.queryInventoryFailed("billing is not initialized"));
			return;
		}
		var purchases = sOwned.FindAll(id => Array.IndexOf(skus, id) >= 0).ConvertAll(id => new GooglePurchase { productId = id });
		GoogleIABManager.answer(() => GoogleIABManager.queryInventorySucceeded(purchases, new List<GoogleSkuInfo>()));
	}

	public static void purchaseProduct(string sku) {
		if (sOwned.Contains(sku)) {
			GoogleIABManager.answer(() => GoogleIABManager.purchaseFailed("Item Already Owned"));
		} else if (sPayNext) {
			sPayNext = false;
			sOwned.Add(sku);
			GoogleIABManager.answer(() => GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = sku }));
		} else {
			GoogleIABManager.answer(() => GoogleIABManager.purchaseFailed("User canceled"));
		}
	}

	// A test's own calls: the products the store knows as owned, and whether the next purchase is paid.
	public static void testSetOwned(params string[] skus) { sOwned = new List<string>(skus); }
	public static void testPayNext(bool paid) { sPayNext = paid; }
}

public class GoogleIABManager : MonoBehaviour {
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	static readonly Queue<Action> sAnswers = new Queue<Action>();

	internal static void answer(Action raise) { sAnswers.Enqueue(raise); }
	internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
	internal static void queryInventoryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
	internal static void purchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
	internal static void purchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }

	void Update() {
		while (sAnswers.Count > 0) sAnswers.Dequeue()();
	}
}
