/*
 * Shows the screen for a won prize inside a scroll view and then moves on to the next panel. Code,
 * link and postal prizes get an instantiated WinScreen prefab whose callback is nextScreen. Ticket
 * prizes are claimed on the server at once, and the claim's continuation calls nextScreen. The
 * isGoldenTicket flag is set before either path starts and picks the golden ticket panel or the
 * share panel. The main menu stays disabled while a prize screen is open.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

using System.Threading.Tasks;

public class RedeemCodePanel : MonoBehaviour
{
	public NavigationController navigationController;
	public GameObject errorPrefab;
	public GameObject logoObject;
	public GameObject scrollView;

	public GameObject shareScreen;
    public GameObject goldenTicketScreen;
	public GameObject redeemCodePrefab;
	public GameObject phoneNumberPrefab;
	
	public GameObject addressPrefab;
	
	public MainMenu mainMenu;
	
	private bool isAutoSubmit;
    private bool isGoldenTicket;
	
	public void showLogo(ServerPartner partner)
	{
		if (partner != null)
		{
			logoObject.GetComponent<Image>().sprite = partner.logo;
		}
	}
	
	public void showPrizeScreen(ServerPrize prize)
	{
		var screen = screenForPrize(prize);
		
		if (screen != null)
		{
			isGoldenTicket = false;
			var instance = showScreen(screen);
			instance.GetComponent<WinScreen>().showPrize(prize);
			// Stays disabled until nextScreen handles a success result.
			mainMenu.Disable(true);
		}
		else
		{
            isGoldenTicket = true;
			ParseServer server = MApp.instance.server;
			// Ticket prizes have no screen of their own and are claimed here with an empty
			// address; the continuation runs through server.queue.
			Task<ServerPrizeClaim> task = server.claimPrize(prize.objectId, string.Empty, true);
			task.ContinueOn(server.queue, (task2) =>
			                {
			                	try
			                	{
			                		task2.ThrowIfFailed();
			                		nextScreen(task2.Result.ticketCount);
			                	}
			                	catch (AggregateException e)
			                	{
			                		// Flatten unwraps nested AggregateExceptions, so the first
			                		// underlying failure's message is shown. Any other exception,
			                		// including one thrown by the nextScreen call above, is also
			                		// reported as its message.
			                		nextScreen(e.Flatten().InnerExceptions.First().Message);
			                	}
			                    catch (Exception e)
                                {
                                    nextScreen(e.Message);
                                }	
			                });
		}
	}
	
	public void UpdateMenuNotifications()
	{
		mainMenu.updateNumbers();
	}
	
	GameObject screenForPrize(ServerPrize prize)
	{
		switch (prize.type)
		{
			case ServerPrize.Type.Code: return redeemCodePrefab;
			case ServerPrize.Type.Link: return redeemCodePrefab;
			case ServerPrize.Type.Postal: return addressPrefab;
			case ServerPrize.Type.Ticket: return null;
			// Any other prize type throws before a screen is built or a claim is sent.
			default: throw new Exception();
		}
	}
	
	GameObject showScreen(GameObject prefab)
	{
		
		var instance = Instantiate(prefab);
		// worldPositionStays false keeps the prefab's own layout values under the scroll view.
		// Making it the ScrollRect content lets the new screen scroll.
		instance.transform.SetParent(scrollView.transform, false);
		scrollView.GetComponent<ScrollRect>().content = instance.GetComponent<RectTransform>();
		
		instance.GetComponent<WinScreen>().callback = nextScreen;
		
		return instance;
	}
	
	void nextScreen(object result)
	{
		// Failures arrive as a message string and successes as a ticket count or 0, so the type
		// alone tells them apart.
		if (result is string)
		{
			showError((string) result);
			return;
		}
		
        if (isGoldenTicket)
		{
            if (result is int)
			{
                // With a count of 1, {plural} becomes empty; with 3, it becomes "s", giving "3
                // Golden Tickets".
                var description = "Du har nu {nn} Golden Ticket{plural}. Du kan bruge dine golden tickets til at vinde store præmier.".
                	Replace("{nn}", ((int) result).ToString()).
                	Replace("{plural}", (((int) result) == 1) ? string.Empty : "s");
                goldenTicketScreen.GetComponent<CompletionScreen>().goldenTicketDescription.text = description;
			}
			
            UpdateMenuNotifications();
            navigationController.navigateToPanel(goldenTicketScreen);
            mainMenu.Disable(false);
		}
        else
		{
			if (!isAutoSubmit)
			{
				UpdateMenuNotifications();
				mainMenu.Disable(false);
			}
			
			navigationController.navigateToPanel(shareScreen);
		}
		
	}
	
	void showError(string message)
	{
		var errorObject = Instantiate(errorPrefab);
		var errorPanel = errorObject.GetComponent<DynamicErrorPanel>();
		// Parented without keeping its world position, so the error panel uses its prefab layout
		// inside this panel.
		errorPanel.transform.SetParent(this.transform, false);
		errorPanel.SetTexts("Hov!", message);
		errorPanel.Open();
	}
}
