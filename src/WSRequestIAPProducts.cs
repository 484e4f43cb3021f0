/// <summary>
/// Requests the product list from a fixed path with no parameters.
/// </summary>
public class WSRequestIAPProducts : WSAbstractRequest
{
	public WSRequestIAPProducts() : base(WebserverAction.RequestIAPProducts, "/products.php")
	{
	}

	public override void UpdateParameters()
	{
	}
}
