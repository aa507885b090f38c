using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine.UI;

/// <summary>
/// Lists the player's prizes under Active, Used and Expired headers and opens a modal with the
/// prize's action when a cell is tapped.
/// </summary>
public class PrizesViewController : MonoBehaviour {
    public GameObject prizePrefab;
    public TableHeader headerPrefab;

    public GameObject modal;
    public GameObject modalContext;

    public GameObject noPrizesLabel;

    private List<ServerPrize> prizes;

	// Use this for initialization
	void Start () {
        // Called with no arguments, prizes is null, so the "loading" text shows until the server
        // answers.
        updatePrizes();

        // load prizes from server
        var server = MApp.instance.server;
        server.getPrizes().ContinueOn(server.queue, task => {
            handleResponse(task);
        });
    }

    private void handleResponse(Task<List<ServerPrize>> task) {
        // Okay, this is super ugly, but there's a weird problem with
        // Android(?) not shutting down it's thread pool so we have
        // to do this manual cleanup in our continueon thing
        if (this == null) {
            return;
        }

        if (task.IsFaulted) {
            // Only the first inner exception's message is shown to the user as the error code.
            string error = task.Exception.InnerExceptions.First().Message;
            updatePrizes(null, error);
        } else {
            updatePrizes(task.Result);
        }
    }

    private void updatePrizes(List<ServerPrize> prizes = null, string error = null) {
        this.prizes = prizes;
        updateView(error);
    }

    /// <summary>
    /// Rebuilds every row from scratch, so it must run whenever prizes or their used flags change.
    /// </summary>
    private void updateView(string error = null) {
        VerticalLayoutGroup vertical = GetComponent<VerticalLayoutGroup>();

        // Remove all children
        foreach(Transform child in vertical.transform) {
            // Destroy is deferred to the end of the frame, so the old children are still present
            // while the new rows are added.
            GameObject.Destroy(child.gameObject);
        }

        // Early exit if failed
        if (error != null) {
            noPrizesLabel.GetComponent<Text>().text = "Kunne ikke hente dine præmier. Tjek venligst din internetforbindelse. (fejlkode: " + error + ")";
            return;
        }

        // We also wanna be show a message if all is well, just not done yet
        if (prizes == null) {
            noPrizesLabel.GetComponent<Text>().text = "Henter dine præmier...";
            return;
        }

        // Filter out legacy prizes
        IEnumerable<ServerPrize> regularPrizes = prizes.Where(prize => {
            return !prize.isLegacyPrize;
        });

        // get those who have not expired
        IEnumerable<ServerPrize> nonExpired = regularPrizes.Where(prize => {
            // Compared against local time, and a prize expiring exactly now counts as expired.
            return prize.expirationDate > System.DateTime.Now;
        });

        // Add headers to each and then a list of each
        IEnumerable<ServerPrize> activePrizes = nonExpired.Where(prize => !prize.used);
        // Used prizes that have expired appear only under the expired header.
        IEnumerable<ServerPrize> usedPrizes = nonExpired.Where(prize => prize.used);
        IEnumerable<ServerPrize> expiredPrizes = regularPrizes.Where(prize => prize.expirationDate <= System.DateTime.Now);

        // Active prizes
        if (activePrizes.Any()) {
            TableHeader activeHeader = GameObject.Instantiate(headerPrefab);
            activeHeader.title.text = "Aktive";
            activeHeader.transform.SetParent(vertical.transform, false);

            foreach (var prize in activePrizes) {
                setupPrizeView(prize).transform.SetParent(vertical.transform, false);
            }
        }

        // Used prizes
        if (usedPrizes.Any()) {
            TableHeader usedHeader = GameObject.Instantiate(headerPrefab);
            usedHeader.title.text = "Brugte";
            usedHeader.transform.SetParent(vertical.transform, false);

            foreach (var prize in usedPrizes) {
                setupPrizeView(prize).transform.SetParent(vertical.transform, false);
            }
        }

        // Expired prizes
        if (expiredPrizes.Any()) {
            TableHeader expiredHeader = GameObject.Instantiate(headerPrefab);
            expiredHeader.title.text = "Udløbede";
            expiredHeader.transform.SetParent(vertical.transform, false);

            foreach (var prize in expiredPrizes) {
                setupPrizeView(prize).transform.SetParent(vertical.transform, false);
            }
        }

        noPrizesLabel.GetComponent<Text>().text = "Du har ingen præmier endnu, men skynd dig at scanne en af dine NortaVex kvitteringer og spin hjulet så er du igang.";

        // Show the "you have no prizes" label if we don't have any prizes
        if (regularPrizes == null || regularPrizes.Count() == 0) {
            noPrizesLabel.SetActive(true);
        } else {
            noPrizesLabel.SetActive(false);
        }
    }

    private GameObject setupPrizeView(ServerPrize prize) {
        // Create the prefab
        GameObject newView = GameObject.Instantiate(prizePrefab);

        // Get the PrizeCell wrapper
        PrizeCell cell = newView.GetComponent<PrizeCell>();

        // Do some setting up
        cell.logo.sprite = prize.partner.logo;
        cell.title.text = prize.partner.name;
        cell.setEndDate(prize.expirationDate);

        // Add event handler for onclick
        cell.button.onClick.AddListener(() => {
            // Display a modal
            prizeSelected(prize);
        });

        return newView;
    }

    private void prizeSelected(ServerPrize prize) {
        // Create the modal
        var newModal = GameObject.Instantiate(modal);

        // Configure it
        var content = newModal.GetComponent<ModalView>();

        // description must hold at least one line, because First throws on an empty sequence.
        content.title.text = prize.description.First();

        // If prize description has multiple lines, show the extra lines as body text
        if (prize.description.Count() > 1) {
            // With lines A, B, C the title is A and the body is "B\n\nC".
            content.text.text = prize.description.Skip<string>(1).Aggregate(
                (line1, line2) => line1 + "\n\n" + line2);
        }

        content.logo.sprite = prize.partner.logo;

        // Check if prize has expired
        if (prize.expirationDate < DateTime.Now) {
            // Prize has expired, disable button
            content.button.interactable = false;
            content.buttonTitle.text = "Præmien er udløbet";

        } else {
            // Let's wire the button
            switch (prize.type) {
                case ServerPrize.Type.Link:
                    content.buttonTitle.text = "Åben";
                    content.button.onClick.AddListener(() => {
                        print(prize.link);
                        Application.OpenURL(prize.link);
                    });
                    break;

                case ServerPrize.Type.Code:
                    // "$n" in a code becomes a line break on screen and a space in the copied
                    // text.
                    content.title.text += "\n\n" + prize.code.Replace("$n", "\n");
                    content.buttonTitle.text = "Kopiér kode";
                    content.button.onClick.AddListener(() =>
                    {
                        UniPasteBoard.SetClipBoardString(prize.code.Replace("$n", " "));
                        content.buttonTitle.text = "Kopieret!";
                    });
                    break;

                case ServerPrize.Type.Postal:
                case ServerPrize.Type.Ticket:
                    content.button.gameObject.SetActive(false);
		            break;
            }
        }

        // Handles assigning the right text to the button func.
        if (prize.used) {
            content.buttonTitle2.text = "Flyt til aktive";
            content.button2.onClick.AddListener(() => {
                setPrizeUsed(prize, false, content);
            });

        } else {
            content.buttonTitle2.text = "Flyt til brugte";
            content.button2.onClick.AddListener(() => {
                setPrizeUsed(prize, true, content);
            });
        }

        // Vis den
        newModal.transform.SetParent(modalContext.transform, false);
    }

    /// <summary>
    /// Sends the used flag to the server, then closes the modal and rebuilds the list once the
    /// request finishes.
    /// </summary>
    void setPrizeUsed(ServerPrize prize, bool used, ModalView content) {
        // Disable button until the request completes, so we don'y have two in flight
        content.button2.gameObject.SetActive(false);

        var server = MApp.instance.server;
        server.MarkPrizeUsed(prize, used).ContinueOn(server.queue, task => {
            // Runs whether the request succeeded or failed.
            content.Close();
            updateView();
        });
    }

}
