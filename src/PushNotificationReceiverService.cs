/// <summary>
/// Receives push notifications and keeps the app icon's badge count.
/// </summary>
public interface PushNotificationReceiverService
{
	void SetApplicationBadgeCount(int number);
}
