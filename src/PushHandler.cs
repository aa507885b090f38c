/*
 * Registers the sibling Pushwoosh component for push notifications. It records the returned token
 * and shows each received message in a popup under the scene's Canvas.
 */
using UnityEngine;

public class PushHandler : MonoBehaviour
{

	public GameObject errorPrefab;
	public string pushWooshId, status, token;

	void Start()
	{

	}

	public void RegisterForPushNotifications()
	{
		var pushwoosh = GetComponent<Pushwoosh>();
		// Removing each handler before adding it keeps repeated calls from subscribing twice.
		pushwoosh.OnRegisteredForPushNotifications -= onRegistered;
		pushwoosh.OnRegisteredForPushNotifications += onRegistered;
		pushwoosh.OnPushNotificationsReceived -= showError;
		pushwoosh.OnPushNotificationsReceived += showError;
		pushwoosh.RegisterForPushNotifications();
	}

	private void onRegistered(string token)
	{
		this.token = token;
		status = "Registered";
	}

	private void showError(string message)
	{
		GameObject canvas = GameObject.Find("Canvas");
		GameObject ErrorPopup = Instantiate(errorPrefab);
		DynamicErrorPanel popup = ErrorPopup.GetComponent<DynamicErrorPanel>();
		// Passing false keeps the popup's local layout instead of its world position.
		popup.transform.SetParent(canvas.transform, false);
		popup.SetTexts("Ny meddelelse", message);
		popup.Open();
	}


}
