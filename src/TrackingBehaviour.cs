using UnityEngine;

/// <summary>
/// Stand-in for the analytics tracker: it logs the events it is given.
/// </summary>
public class TrackingBehaviour : SingletoneMonobehaviour<TrackingBehaviour>
{
	public void SendPayment(string productId, int quantity, string currencyCode, double price)
	{
		JJDebug.Log(string.Format("[Tracking] payment {0} x{1} {2} {3}", productId, quantity, price, currencyCode));
	}
}
