using Prime31;

/// <summary>
/// A product of the store with its price.
/// </summary>
public class payment
{
	public string productid = string.Empty;
	public string currencyCode = string.Empty;
	public double priceValue;

	public payment()
	{
	}

	public payment(GoogleSkuInfo sku)
	{
		productid = sku.productId;
		currencyCode = sku.priceCurrencyCode;
		priceValue = sku.priceAmountMicros / 1000000.0;
	}
}
