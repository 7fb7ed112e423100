using System;

/// <summary>
/// Stand-in for the device's push notification service: it only gives this device a registration id.
/// </summary>
public static class NotificationManager
{
	public static readonly string RegistrationId = Guid.NewGuid().ToString("N");
}
