/*
 * Collects name, street, zip and city for a postal prize and sends them with the prize claim. The
 * result goes to the WinScreen callback as a ticket count or, on failure, as an error message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class WinAddressScreen : MonoBehaviour
{
	public GameObject nameInput;
	public GameObject streetInput;
	public GameObject zipInput;
	public GameObject cityInput;
	public GameObject button;
	
	string nameValue
	{
		get
		{
			return nameInput.GetComponent<InputField>().text;
		}
	}
	
	string street
	{
		get
		{
			return streetInput.GetComponent<InputField>().text;
		}
	}
	
	string zip
	{
		get
		{
			return zipInput.GetComponent<InputField>().text;
		}
	}
	
	string city
	{
		get
		{
			return cityInput.GetComponent<InputField>().text;
		}
	}
	
	string address
	{
		get
		{
			// Example: street "Main St 1", zip "1234" and city "Town" give "Main St 1, 1234 Town";
			// Submit then prefixes the name followed by "; ".
			return street + ", " + zip + " " + city;
		}
	}
	
	public void Submit()
	{
		// Any empty field makes Submit return, with no claim and no feedback.
		if (nameValue.Length == 0)
		{
			return;
		}
		
		if (street.Length == 0)
		{
			return;
		}
		
		if (city.Length == 0)
		{
			return;
		}
		
		if (zip.Length == 0)
		{
			return;
		}
		
		// Hidden so the claim can't be sent twice; it is shown again only if the claim fails.
		button.SetActive(false);
      	var prize = GetComponent<WinScreen>().prize;
        var server = MApp.instance.server;
          var task = server.claimPrize(prize.objectId, nameValue + "; " + address, false);
		task.ContinueOn(server.queue, (task2) => submitComplete(task2) );
	}
	
	void submitComplete(System.Threading.Tasks.Task<ServerPrizeClaim> task)
	{
		try
		{
			this.GetComponent<WinScreen>().callback(task.Result.ticketCount);
		}
		catch (System.AggregateException e)
		{
			this.GetComponent<WinScreen>().callback(e.InnerExceptions.First().Message);
			button.SetActive(true);
		}
	}
}
