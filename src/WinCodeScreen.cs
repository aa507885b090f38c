/*
 * Claims a code or link prize, either when the button is pressed or at once through AutoSubmit,
 * and reports the outcome through the WinScreen callback.
 */
using System.Threading.Tasks;
using System.Linq;
using UnityEngine;

public class WinCodeScreen : MonoBehaviour
{
	public GameObject button;
	
	RedeemCodePanel redeemPanel;
	bool isAutoSubmit;
	
	public void Submit()
	{
		button.SetActive(false);
		
		if (!isAutoSubmit)
		{
            var prize = GetComponent<WinScreen>().prize;
            var server = MApp.instance.server;
            var task = server.claimPrize(prize.objectId, string.Empty, false);
            task.ContinueOn(server.queue, (task2) => submitComplete(task2) );
		}
		else
		{
			// After an automatic claim, the server isn't asked again, and 0 is reported as the
			// success value.
			this.GetComponent<WinScreen>().callback(0);
		}
	}
	
	public void AutoSubmit(RedeemCodePanel r)
	{
		isAutoSubmit = true;
		redeemPanel = r;
		
        var prize = GetComponent<WinScreen>().prize;
        var server = MApp.instance.server;
        var task = server.claimPrize(prize.objectId, string.Empty, false);
        task.ContinueOn(server.queue, (task2) =>  AutoSubmitComplete(task2)  );
	}

	void AutoSubmitComplete(Task<ServerPrizeClaim> task)
	{
		// The button comes back either way. Success only refreshes the menu counts without calling
		// back, so the screen stays open.
		button.SetActive(true);

		if (task.IsFaulted)
		{
			this.GetComponent<WinScreen>().callback(task.Exception.InnerExceptions.First().Message);
		}
		else
		{
			redeemPanel.UpdateMenuNotifications();
		}
	}
	
	void submitComplete(Task<ServerPrizeClaim> task)
	{
		try
		{
			this.GetComponent<WinScreen>().callback(task.Result.ticketCount);
		}
		catch (System.AggregateException e)
		{
			button.SetActive(true);
			
			this.GetComponent<WinScreen>().callback(e.InnerExceptions.First().Message);
		}
	}
}
