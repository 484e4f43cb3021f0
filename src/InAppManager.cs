/*
 * Wraps the ClockStone InAppStore. The constructor subscribes this object's handlers to the
 * store's static events, FillProducts hands the product list to the store singleton and
 * initializes it, and PurchaseProduct starts a purchase. Results come back through the events:
 * failures are logged and shown as localized popups through GameController's PopupHelper, and a
 * successful purchase is passed to ToyBoxManager by product id.
 */
using UnityEngine;
using System.Collections.Generic;
using ClockStone.InAppStore;

public class InAppManager
{
	protected static readonly Logger log = new Logger(typeof(InAppManager));

	public InAppManager()
	{
        this.InitIAP();
	}
	
	private void InitIAP()
	{
		// The events are static and never unsubscribed, so each InAppManager constructed adds
		// another set of handlers, and every event then runs once per instance.
		InAppStore.OnProductInfoObtain_Failure += this.OnProductInfoObtainFailure;
		InAppStore.OnProductInfoObtain_Success += this.OnProductInfoObtainSuccess;
		InAppStore.OnProductPurchase_Failure += this.OnProductPurchaseFailure;
		InAppStore.OnProductPurchase_Success += this.OnProductPurchaseSuccess;
		InAppStore.OnRestoreTransactions_Failure += this.OnRestoreTransactionsFailure; 
	}

	// Setup products
	public void FillProducts(List<InAppStoreProduct> inAppStoreProducts)
	{
		log.Debug(Logger.User.Rainer, "Initializing InAppStore");
		if (SingletonMonoBehaviour<InAppStore>.Instance != null)
		{
			// Products are set and the store initialized only if the store singleton exists;
			// otherwise a fatal message is logged and nothing else happens.
			SingletonMonoBehaviour<InAppStore>.Instance.products = inAppStoreProducts.ToArray();
			InAppStore.Initialize();
		}
		else
		{
			log.Fatal(Logger.User.Rainer, "InAppStore not set up correctly");
		}
	}

	// Purchase product with corresponding id
	// (additional error handling in in InAppStore class)
	public void PurchaseProduct(string productId)
	{
		log.Debug(Logger.User.Rainer, "Purchasing product with id " + productId);
		// A false return means the purchase could not be started. The outcome of a purchase that
		// did start arrives later through the success or failure events.
		if (!InAppStore.Purchase(productId))
		{
			log.Error(Logger.User.Rainer, "Unable to purchase product with id " + productId + " - IAP not initialized?");
		}
	}

	public static string GetFormattedPriceForIAP(string productId)
	{
		// Returns "N/A" both when the product is unknown and when its info has not been obtained
		// yet.
		InAppStoreProduct inAppStoreProduct = InAppStore.GetProduct(productId);
		if (inAppStoreProduct != null)
		{
			if (inAppStoreProduct.info != null)
			{
				return inAppStoreProduct.info.formattedPrice;
			}
			else
			{
				return "N/A";
			}
		}
		else
		{
			return "N/A";
		}
	}
	
	// React to IAP events
	private void OnProductInfoObtainFailure(string error)
	{
		log.Error(Logger.User.Rainer, "Could not obtain product list: " + error);
		GameController.Instance.PopupHelper.ShowPopupToyboxMessage(null, Loca.Get("Common.Error"), Loca.Get("IAP.ProductList.Failure"));
	}
	
	private void OnProductInfoObtainSuccess()
	{
		log.Debug(Logger.User.Rainer, "Successfully obtained product list");
	}
	
	private void OnProductPurchaseFailure(InAppStoreProduct product, string transactionError)
	{
		log.Error(Logger.User.Rainer, "Purchase failed: " + transactionError);
		GameController.Instance.PopupHelper.ShowPopupToyboxMessage(null, Loca.Get("Common.Error"), Loca.Get("IAP.Purchase.Failure"));
	}
	
	private void OnProductPurchaseSuccess(InAppStoreProduct product, string receipt)
	{
		log.Info(Logger.User.Juergen | Logger.User.Rainer, "Successfully purchased a product: " + product.productID);
		// Granting the purchase is left to ToyBoxManager, which receives only the product id; the
		// receipt is not used here.
		GameController.Instance.ToyBoxManager.OnProductPurchased(product.productID);

	}

	private void OnRestoreTransactionsFailure(string error)
	{
		log.Error(Logger.User.Rainer, "Could not restore transactions: " + error);
		GameController.Instance.PopupHelper.ShowPopupToyboxMessage(null, Loca.Get("Common.Error"), Loca.Get("Popup.IAP.RestoreTransactions.Text.Failure"));
	}
}
