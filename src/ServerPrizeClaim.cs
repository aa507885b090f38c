/*
 * Holds the golden ticket count from a claim reply, which must be an Int64, or a count given
 * directly.
 */
using UnityEngine;
using System;

public class ServerPrizeClaim {
  public int ticketCount;

  public ServerPrizeClaim(ServerResponse response) {
    ticketCount = System.Convert.ToInt32(response.getValue<Int64>("goldenTicketCount"));
  }

  public ServerPrizeClaim(int ticketCount) {
    this.ticketCount = ticketCount;
  }
}
