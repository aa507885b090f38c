/*
 * Lists the campaigns the user can spend Golden Tickets on. Start requests the campaigns and draws
 * at once with no data, then the reply or its error is stored in raffles and error and the list is
 * redrawn; every redraw destroys all rows and rebuilds them from those fields. Tapping a
 * campaign's button checks the ticket balance, asks for confirmation, and either donates at once
 * or collects contact details first; joinRaffle then calls the server, closing the popup and
 * redrawing on success or showing an error.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Threading.Tasks;


public class RafflesViewController : MonoBehaviour {

    #pragma warning disable CS0649

    public GameObject ticketCountCell;
    public GameObject raffleCell;
    public MainMenu mainMenu;
    public GameObject modalContext;
    public Text messageLabel;
    /// <summary>
    /// Every dialog reconfigures the MessagePopup on this object itself rather than a copy, so all
    /// dialogs share one popup.
    /// </summary>
    public GameObject messagePrefab;
    public RaffleModal modal;

    private List<ServerCampaign> raffles;
    private string error;

    private void Start () {
        var server = MApp.instance.server;
        server.getCampaigns().ContinueOn(server.queue, getCampaignsCompleted);
        // Drawing with null at once shows the loading message until the server replies.
        updateRaffles(null);
    }

    private void getCampaignsCompleted (Task<List<ServerCampaign>> task) {
        // Unity's overloaded equality reports a destroyed object as null, so a reply arriving
        // after this view is gone is dropped.
        if (this == null) {
            return;
        }
        try {
            updateRaffles(task.Result);
        } catch (AggregateException e) {
            updateRaffles(null, e.Flatten().InnerExceptions.First().Message);
        } catch (Exception e) {
            updateRaffles(null, e.Message);
        }

    }

    private void updateRaffles(List<ServerCampaign> raffles, string error = null) {
        // Keeping the data in fields lets the parameterless overload redraw after an image loads
        // or a join succeeds.
        this.raffles = raffles;
        this.error = error;
        updateRaffles();
    }

    private void updateRaffles() {
        var layoutGroup = GetComponent<LayoutGroup>();
        foreach (Transform raffle in layoutGroup.transform) {
            Destroy(raffle.gameObject);
        }
        var ticketCountCellObject = Instantiate(ticketCountCell);
        // The ticket balance row is added first so it tops the list, and it is re-read from the
        // current user on every redraw.
        ticketCountCellObject.GetComponent<TicketCountCell>().setTickets(MApp.instance.server.currentUser().tickets);
        ticketCountCellObject.transform.SetParent(layoutGroup.transform, false);

        if (raffles != null) {
            foreach (var raffle in raffles) {
                var child = generateRaffleView(raffle);
                child.transform.SetParent(layoutGroup.transform, false);
            }
        }

        messageLabel.gameObject.SetActive(true);
        // Error wins over loading, and loading over an empty list, e.g. a failed request shows its
        // message, not the loading text.
        if (error != null) {
            messageLabel.text = error;
        } else if (raffles == null) {
            messageLabel.text = "Henter ...";
        } else if (raffles.Count == 0) {
            messageLabel.text = "Der er ikke nogen aktive kampagner lige nu.";
        } else {
            messageLabel.text = string.Empty;
            messageLabel.gameObject.SetActive(false);
        }
        mainMenu.updateNumbers();
    }

    private GameObject generateRaffleView(ServerCampaign raffle) {
        var raffleCellObject = Instantiate(this.raffleCell);
        RaffleCell raffleCell = raffleCellObject.GetComponent<RaffleCell>();
        // isDonation and ticketCount must be set before setTicketsPutIn and setEndDate, which read
        // them.
        raffleCell.isDonation = raffle.isDonation;
        raffleCell.button.GetComponentInChildren<Text>().text = raffle.action;
        raffleCell.button.onClick.AddListener(() => raffleSelected(raffle));
        raffleCell.headline.text = raffle.headline;
        raffleCell.ticketCount = raffle.ticketsRequired;
        raffleCell.image.sprite = raffle.image;
        raffleCell.setTicketsPutIn(raffle.ticketsPutIn);
        raffleCell.readMoreButton.onClick.AddListener(() => this.modal.show(raffle.description, raffle.headline));

        if (raffle.isDonation) {
            // Only donations show their own description, cut to 140 characters plus an ellipsis,
            // e.g. 200 characters become 143; other campaigns have it replaced by the end date
            // text.
            if (raffle.description.Length > 140) {
                raffleCell.setDescription(raffle.description.Substring(0, 140) + "...");
            } else {
                raffleCell.setDescription(raffle.description);
            }
            raffleCell.setEndDate(null);
        } else {
            raffleCell.setEndDate(raffle.endDate);
        }
        if (raffle.image == null) {
            // After the load the whole list is redrawn from the stored campaigns, not only this
            // cell.
            StartCoroutine(loadImage(raffle.imageLink));
        }
        return raffleCellObject;
    }

    private IEnumerator loadImage(URL link) {
        yield return link.loadSprite();
        updateRaffles();
    }

    private void raffleSelected(ServerCampaign raffle) {
        // Checked before any dialog, e.g. 5 required with a balance of 3 shows the not-enough
        // popup.
        if (raffle.ticketsRequired > MApp.instance.server.currentUser().tickets) {
            showNotEnoughTickets(raffle);
            return;
        }
        var message = messagePrefab.GetComponent<MessagePopup>();
        message.setData(raffle.headline, raffle.isDonation ? ("Vil du donére " + raffle.ticketsRequired + " Golden Tickets?") : ("Vil du indløse " + raffle.ticketsRequired + " Golden ticket til et lod i denne lodtrækning?"), "Ok", "Fortryd", x => {
            if (raffle.isDonation) {
                // Hiding both buttons leaves the popup without controls while the request runs;
                // joinRaffle closes it on success.
                message.okButton.gameObject.SetActive(false);
                message.cancelButton.gameObject.SetActive(false);
                joinRaffle(raffle, string.Empty, string.Empty, string.Empty, message);
            } else {
                showJoinRaffle(raffle);
            }
        });
        message.Open();
        message.animateIn();
    }

    private void showJoinRaffle(ServerCampaign raffle) {
        var message = messagePrefab.GetComponent<MessagePopup>();
        message.setData("Udfyld dine kontakt informationer for at deltage i konkurrence. \nDisse bruges udelukkende til at komme i kontakt med dig hvis du skulle vinde.", string.Empty, "Deltag", "Fortryd", x => {
            var name = message.input1.text;
            var phone = message.input2.text;
            var email = message.input3.text;
            var valid = true;
            var error = string.Empty;
            // All three fields are checked on each press so every problem is listed at once, one
            // line each, with its field marked by the error background.
            if (name == string.Empty || name == null) {
                message.input1.image.sprite = message.inputFieldBgError;
                valid = false;
                error += "Indtast venligst dit navn\n";
            } else {
                message.input1.image.sprite = message.inputFieldBgNormal;
            }
            if (phone == string.Empty || phone == null) {
                valid = false;
                error += "Indtast venligst dit telefonnummer\n";
                message.input2.image.sprite = message.inputFieldBgError;
            } else if (phone.Any(c => c < '0' || c > '9')) {
                message.input2.image.sprite = message.inputFieldBgError;
                valid = false;
                error += "Indtast venligst kun tal\n";
            } else {
                message.input2.image.sprite = message.inputFieldBgNormal;
            }
            if (email == string.Empty || email == null) {
                message.input3.image.sprite = message.inputFieldBgError;
                valid = false;
                error += "Indtast venligst din email\n";
            } else if (!System.Text.RegularExpressions.Regex.IsMatch(email, @"^.+?@.+?\.[a-z]+$")) {
                message.input3.image.sprite = message.inputFieldBgError;
                valid = false;
                error += "Indtast venligst en gyldig email adresse\n";
            } else {
                message.input3.image.sprite = message.inputFieldBgNormal;
            }
            // Called even when valid, with an empty string.
            message.showError(error);
            if (valid) {
                // Saved values prefill the form next time, as read below.
                PlayerPrefs.SetString("raffle name", name);
                PlayerPrefs.SetString("raffle phone", phone);
                PlayerPrefs.SetString("raffle email", email);
                message.okButton.gameObject.SetActive(false);
                message.cancelButton.gameObject.SetActive(false);
                joinRaffle(raffle, name, phone, email, message);
            }
        });
        message.setInputs("Fornavn Efternavn", "Mobilnummer", "Email-adresse");
        message.input1.text = PlayerPrefs.GetString("raffle name", string.Empty);
        message.input2.text = PlayerPrefs.GetString("raffle phone", string.Empty);
        message.input3.text = PlayerPrefs.GetString("raffle email", string.Empty);
        message.Open();
        message.animateIn();
    }

    private void showNotEnoughTickets(ServerCampaign raffle) {
        showError("Desværre", "Du skal bruge " + raffle.ticketsRequired + " Golden tickets for at deltage i denne konkurrence.");
    }

    private void showError(string headline, string error) {
        var message = messagePrefab.GetComponent<MessagePopup>();
        message.setData(headline, error, "Ok", null, x => {
            message.animateOut();
        });
        message.Open();
        message.animateIn();
    }

    private void joinRaffle(ServerCampaign raffle, string name, string phone, string email, MessagePopup popup) {
        var server = MApp.instance.server;
        server.joinRaffle(raffle, name, phone, email).ContinueOn(server.queue, task => {
            try {
                task.ThrowIfFailed();
                // On success the popup closes and the list redraws, re-reading the ticket balance.
                popup.animateOut();
                updateRaffles();
            } catch (ParseServer.NotEnoughTicketsException) {
                showNotEnoughTickets(raffle);
            } catch (AggregateException e) {
                showError("Couldn't join", e.Flatten().InnerExceptions.First().Message);
            } catch (Exception e) {
                showError("Couldn't join", e.Message);
            }
        });
    }
}
