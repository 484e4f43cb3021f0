// Stand-in for ClockStone's InAppStore billing: every purchase answers "not paid" unless a test
// sets TestPurchasesSucceed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ClockStone.InAppStore
{
	public class InAppStoreProductInfo
	{
		public string formattedPrice;
	}

	public class InAppStoreProduct
	{
		public string productID;
		public string productID_Apple;
		public string productID_Google;
		public string productID_OUYA;
		public bool consumable;
		public InAppStoreProductInfo info;
	}

	public class InAppStore : SingletonMonoBehaviour<InAppStore>
	{
		public InAppStoreProduct[] products;

		// Test-only: nothing in the game or host sets it. When true, purchases succeed.
		public static bool TestPurchasesSucceed;

		// Product info and restore never fail here.
		public static event Action<string> OnProductInfoObtain_Failure { add { } remove { } }
		public static event Action<string> OnRestoreTransactions_Failure { add { } remove { } }

		public static event Action OnProductInfoObtain_Success;
		public static event Action<InAppStoreProduct, string> OnProductPurchase_Success;
		public static event Action<InAppStoreProduct, string> OnProductPurchase_Failure;

		bool initialized;
		readonly List<InAppStoreProduct> pending = new List<InAppStoreProduct>();

		// No price lookup: products keep info == null.
		public static void Initialize()
		{
			Instance.initialized = true;
			if (OnProductInfoObtain_Success != null) OnProductInfoObtain_Success();
		}

		public static InAppStoreProduct GetProduct(string productID)
		{
			InAppStore store = Instance;
			if (store.products == null) return null;
			return Array.Find(store.products, p => p.productID == productID);
		}

		// The answer comes on the store object's next Update, as from a real store.
		public static bool Purchase(string productID)
		{
			InAppStoreProduct product = GetProduct(productID);
			if (!Instance.initialized || product == null) return false;
			Instance.pending.Add(product);
			return true;
		}

		void Update()
		{
			if (pending.Count == 0) return;
			InAppStoreProduct[] answered = pending.ToArray();
			pending.Clear();
			foreach (InAppStoreProduct product in answered)
			{
				if (TestPurchasesSucceed)
				{
					if (OnProductPurchase_Success != null) OnProductPurchase_Success(product, "test-receipt");
				}
				else if (OnProductPurchase_Failure != null) OnProductPurchase_Failure(product, "Payment not available");
			}
		}
	}
}
