// Billing stand-in for Prime31's Google in-app billing plug-in. Billing is there and the store lists the products it
// is asked for, priced as the game's cash table (Assets/Resources/DataTable/cash_table.json) prices them, in yen;
// but no purchase is ever paid: every purchase answers with the store's failure.
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public string originalJson;
		public string signature;

		public override string ToString() { return string.Format("<GooglePurchase> productId: {0}, orderId: {1}", productId, orderId); }
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public string priceCurrencyCode;
		public long priceAmountMicros;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }

		internal static void InventoryListed(List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(new List<GooglePurchase>(), skus);
		}

		internal static void PurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, response);
		}

		internal static void ConsumeFailed(string error)
		{
			if (consumePurchaseFailedEvent != null)
				consumePurchaseFailedEvent(error);
		}
	}

	public static class GoogleIAB
	{
		// The store's answer to a purchase that is not paid (Google's BILLING_RESPONSE_RESULT_USER_CANCELED).
		public const int UserCanceled = 1;

		/// <summary>
		/// The public key is ignored and billing is reported supported at once, inside the call;
		/// the plug-in asks Google Play and answers through the event later.
		/// </summary>
		public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }

		/// <summary>
		/// The purchases list handed on is always empty, where the plug-in also lists the purchases
		/// the user already owns.
		/// </summary>
		public static void queryInventory(string[] skus)
		{
			JSONNode cash = JSON.Parse(File.ReadAllText(Path.Combine(UnityEngine.StandIn.Views.Root, "DataTable", "cash_table.json")));
			List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
				foreach (JSONNode row in cash.Childs)
					if (row["pid_aos"].Value == sku)
					{
						GoogleSkuInfo info = new GoogleSkuInfo();
						info.productId = sku;
						info.priceCurrencyCode = "JPY";
						info.priceAmountMicros = row["price"].AsLong * 1000000L;
						info.price = "¥" + row["price"].AsInt;
						found.Add(info);
					}
			GoogleIABManager.InventoryListed(found);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			GoogleIABManager.PurchaseFailed("Purchase of " + sku + " was not paid", UserCanceled);
		}

		public static void consumeProduct(string sku)
		{
			GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
		}
	}
}
