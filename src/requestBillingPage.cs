/// <summary>
/// Reply of requestBillingPage.
/// </summary>
public class requestBillingPage
{
	public string pid;
	public long bridgeTransId;
}
