/*
 * Collects a name and phone number and submits them as a claim for the prize held by the sibling
 * WinScreen. It then reports the ticket count, or the first error message, through that screen's
 * callback.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WinPhoneNumberScreen : MonoBehaviour {

	public GameObject nameInput;
	public GameObject phoneInput;
	public GameObject button;

	string phoneNumber { get { return phoneInput.GetComponent<InputField>().text; } }
	string nameValue { get { return nameInput.GetComponent<InputField>().text; } }

	public void Submit() {
		// If either field is empty, the submit stops without any message.
		if (phoneNumber.Length == 0)
			return;
		if (nameValue.Length == 0)
			return;
		
		// The button is hidden while the request runs and shown again only if the claim fails.
		button.SetActive (false);
		// The name and number are sent as one string, name first, separated by a newline.
		var value = nameValue + "\n" + phoneNumber;
		var prize = GetComponent<WinScreen> ().prize;
		var server = MApp.instance.server;
		server.claimPrize (prize.objectId, value, false)
			.ContinueOn (server.queue, task => submitComplete (task));
	}

	void submitComplete(System.Threading.Tasks.Task<ServerPrizeClaim> task) {
		try {
			// task.Result throws AggregateException when the task has failed, which routes control
			// to the catch.
			GetComponent<WinScreen> ().callback.Invoke (task.Result.ticketCount);
		}
		catch(System.AggregateException e) {
			button.SetActive (true);
			GetComponent<WinScreen> ().callback.Invoke (e.InnerExceptions.First().Message);
		}
	}
}
