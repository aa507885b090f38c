/*
 * Builds one raffle campaign from a reply dictionary; every field is required, so a missing or
 * mistyped key throws InvalidResponseException, and joinRaffle later raises ticketsPutIn locally.
 */
using System;
using UnityEngine;

public class ServerCampaign {
  public string campaignId;
  public string headline;
  public string description;
  public string action;
  public int ticketsRequired;
  public int ticketsPutIn;
  public bool isDonation;
  public URL link;
  public URL imageLink;
  public Sprite image {
    get {
      return imageLink.spriteResult;
    }
  }
  public DateTime endDate;

  public ServerCampaign(ServerResponse data) {
    campaignId = data.getValue<string>("id");
    headline = data.getValue<string>("headline");
    description = data.getValue<string>("description");
    action = data.getValue<string>("actionName");
    // The count must arrive as Int64; Convert.ToInt32 throws if it exceeds the int range.
    ticketsRequired = Convert.ToInt32(data.getValue<System.Int64>("ticketsRequired"));
    link = new URL(data.getValue<string>("link"));
    imageLink = new URL(data.getValue<string>("imageLink"));
    // DateTime.Parse throws FormatException on a date string it cannot read.
    endDate = DateTime.Parse(data.getValue<string>("endDate"));
    ticketsPutIn = Convert.ToInt32(data.getValue<System.Int64>("ticketsUsed"));
    isDonation = data.getValue<bool>("isDonation");
  }
}
