/*
 * Builds a partner from one reply dictionary, reading every field as required, so any missing or
 * mistyped key aborts with InvalidResponseException. The logo and wheel icon sprites are read
 * through the URL objects built here, and ServerPrize uses the id, description text and end date.
 */
using UnityEngine;
using System;

public class ServerPartner {
  public string id;
  public string name;
  public string description;
  public string prizeDescription;
  public bool active;
  public URL logoLink;
  public URL wheelIconLink;
  public URL detailsLink;
  public URL termsLink;
  public DateTime endDate;
  public bool featured;

  public Sprite logo {
    get {
      return logoLink.spriteResult;
    }
  }

  public Sprite wheelIcon{
    get {
      return wheelIconLink.spriteResult;
    }
  }

  /*
   * CONSTRUCTOR - Extracts all the needed partner information from a raw server response
   */
  public ServerPartner(ServerResponse data) {
    id = data.getValue<string>(
      "id"
    );

    name = data.getValue<string>(
      "name"
    );

    description = data.getValue<string>(
      "description"
    );

    active = data.getValue<bool>(
      "active"
    );


    // ServerPrize splits this text on newlines into its description lines.
    prizeDescription = data.getValue<string>("prize_description");

    logoLink = new URL(data.getValue<string>
      ("logo")
    );


    wheelIconLink = new URL(data.getValue<string>
      ("wheelIcon")
    );

    Debug.Log(data.getValue<string>
      ("wheelIcon")
    );

    // ServerPrize copies this date as the expiration date of the partner's prizes.
    endDate = DateTime.Parse(data.getValue<string>("endDate"));

    // The details link comes from the link key and the terms link from the terms key.
    detailsLink = new URL(data.getValue<string>("link"));
    termsLink = new URL(data.getValue<string>("terms"));
    featured = data.getValue<bool>("featured");

  }

  public override string ToString() {
    return "Partner (name: " + name + ", active: " + active + ")";
  }
}
