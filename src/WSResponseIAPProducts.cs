/*
 * Parses a product list into ToyBoxIAPProduct entries and exposes a per-type Key and a DataString
 * that sums their amounts.
 */
using System.Collections;
using System.Collections.Generic;

public class WSResponseIAPProducts : WSAbstractResponseSecure
{
	List<ToyBoxIAPProduct> products = new List<ToyBoxIAPProduct>();
	public List<ToyBoxIAPProduct> Products
	{
		get
		{
			return products;
		}
		private set
		{
			products = value;
		}
	}

	public WSResponseIAPProducts() : base()
	{
	}

	public override string Key
	{
		get
		{
			return "IAP_PRODUCTS_KEY_PLACEHOLDER";
		}
	}

	public override string DataString
	{
		get
		{
			int totalAmount = 0;
			// DataString is the decimal sum of all amounts, e.g. 100 and 500 give "600"; an empty
			// list gives "0".
			Products.ForEach(product => totalAmount += product.Amount);
			
			return totalAmount.ToString();
		}
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		base.InitializeFromJSONHashtable(jsonHashtable);

		var productsHashtable = jsonHashtable;
		// Products must be an array, because a null result makes the loop throw; the list is never
		// cleared, so each call appends.
		var productsArray = productsHashtable["Products"] as ArrayList;

		foreach(var product in productsArray)
		{
			ToyBoxIAPProduct iapProduct = new ToyBoxIAPProduct();
			iapProduct.InitializeFromJSONHashtable(product as Hashtable);
			Products.Add(iapProduct);
		}
	}
}
