/*
 * Adds nothing to Pushwoosh; it is only a separate component type.
 */
using UnityEngine;

public class PushNotificationsIOS : Pushwoosh
{
}
