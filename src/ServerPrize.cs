/*
 * Builds a prize from a Parse object, choosing its type from voucherType and linking it to a
 * partner by id. A prize whose partner is not found in the current status is marked legacy and
 * keeps a null description, a default expiration date and used as false.
 */
using System;
using UnityEngine;
using System.Linq;
using Parse;

public class ServerPrize {
  public ServerPartner partner;

  public string[] description;

  public Type type;
  public string link;
  public string code;
  public string objectId;

  public DateTime expirationDate;
  public bool used;
  public bool isLegacyPrize;

  public enum Type {
    Link,
    Code,
    Postal,
    Ticket
  }

  public ServerPrize(ParseObject data) {
    // Only code and url vouchers carry a voucher value; ticket and post carry none, and any other
    // type throws.
    switch((string)data["voucherType"]) {
      case "code":
        type = Type.Code;
        code = (string)data["voucher"];
        break;
      case "url":
        type = Type.Link;
        link = (string)data["voucher"];
        break;
      case "ticket":
        type = Type.Ticket;
        break;
      case "post":
        type = Type.Postal;
        break;
      default:
        throw new ServerResponse.InvalidResponseException("Unknown voucher type", null);
    }

    objectId = data.ObjectId;

    string partnerId = (string)data["partner"];
    
    

    Debug.Log(partnerId);


    try
    {
      // First throws InvalidOperationException when no partner id matches, which marks the prize
      // as legacy.
      partner = MApp.instance.GetStatus().partners.First(p => p.id == partnerId);
      Debug.Log(partner);
    }
    catch (InvalidOperationException)
    {
        isLegacyPrize = true;
    }

    

    if (!isLegacyPrize)
    {


        Debug.Log(partner);

        // Expiry comes from the partner's end date, not from the prize record.
        description = partner.prizeDescription.Split('\n');

        expirationDate = partner.endDate;
        used = (bool)data["used"];
    }
  }
}
