/*
 * Shows one raffle or donation campaign: its ticket price, how many tickets the user has put in,
 * and a description that, for dated campaigns, becomes a countdown refreshed once per second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RaffleCell : MonoBehaviour {

    #pragma warning disable CS0649

    public Text headline;
    public Text description;
    public Button button;
    public Text ticketCountLabel;
    public Image image;

    public Text joinedLabel;

    public Button readMoreButton;

    private DateTime? endDate;
    private int lastSecondUpdate;

    public bool isDonation;

    private void Update() {
        // Truncating the level time to whole seconds refreshes the label once a second, e.g.
        // values 3.1 through 3.9 share one update.
        if ((int)Time.timeSinceLevelLoad != lastSecondUpdate) {
            lastSecondUpdate = (int)Time.timeSinceLevelLoad;
            updateEndDate();
        }
    }

    private int _ticketCount;
    public int ticketCount {
        get {
            return _ticketCount;
        }
        set {
            _ticketCount = value;
            // Also writes the price label, e.g. 5 gives "5 x".
            ticketCountLabel.text = string.Empty + value + " x";
        }
    }

    public void setTicketsPutIn(int count) {
        // A count of zero hides the label.
        joinedLabel.gameObject.SetActive(count != 0);
        if (isDonation) {
            if (count > 1) {
                joinedLabel.text = "Du har donoret " + count + " Golden Tickets!";
            } else  {
                joinedLabel.text = "Du har donoret " + count + " Golden Ticket!";
            }
        } else {
            // Integer division turns tickets into entries and relies on ticketCount being set
            // first: 10 tickets at 5 each gives 2 (plural), 7 gives 1 (singular).
            if (count / ticketCount > 1) {
                joinedLabel.text = "Du deltager med " + (count / ticketCount) + " Golden Tickets!";
            } else {
                joinedLabel.text = "Du deltager med " + (count / ticketCount) + " Golden Ticket!";
            }
        }
    }

    public void setDescription(string description) {
        this.description.text = description;
    }

    public void setEndDate(DateTime? endDate) {
        this.endDate = endDate;
        updateEndDate();
    }

    /// <summary>
    /// An end date already passed shows "Udløbet"; no end date shows "Ingen slutdato", except on a
    /// donation, whose label keeps its description.
    /// </summary>
    private void updateEndDate () {
        if (endDate != null) {
            if (endDate < DateTime.Now) {
                description.text = "Udløbet";
            } else {
                // Recomputed on each per-second call from Update, so the remaining time stays
                // current.
                description.text = "Slutter " + TimeDifference.timeBetween(DateTime.Now, endDate.Value, TimeDifference.Style.Short, true);
            }
        } else if (!isDonation) {
            description.text = "Ingen slutdato";
        }
    }
}
