// Stand-in for the Pushwoosh plug-in: registering gives a token made from the device id; the host delivers push messages.
using System;
using UnityEngine;

public class Pushwoosh : MonoBehaviour
{
	public event Action<string> OnRegisteredForPushNotifications;
	public event Action<string> OnPushNotificationsReceived;

	public void RegisterForPushNotifications()
	{
		if (OnRegisteredForPushNotifications != null) OnRegisteredForPushNotifications("push-" + SystemInfo.deviceUniqueIdentifier);
	}

	public void deliverPush(string message)
	{
		if (OnPushNotificationsReceived != null) OnPushNotificationsReceived(message);
	}
}
