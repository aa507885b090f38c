/*
 * Shows a count followed by " x", so 3 shows as "3 x".
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketCountCell : MonoBehaviour {
    public Text ticketCount;

    public void setTickets(int tickets)
    {
        ticketCount.text = tickets + " x";
    }
}
