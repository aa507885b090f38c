/*
 * Builds the server status from one reply: campaign flags, texts, minimum versions and three
 * nested lists of banners, front pages and partners. Every key is required. Each list element is
 * wrapped in a ServerResponse and passed to its own model constructor, so the first bad element
 * aborts the whole status.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ServerStatus {
  public bool over;
  public string headline;
  public string body;
  public string legal;
  public int version_required_ios;
  public int version_required_android;
  public int version_required;

  public List<ServerPartner> partners;

  public List<ServerFrontpage> frontpages;
  public List<ServerBanner> banners;

  public ServerStatus(ServerResponse data) {
    over = data.getValue<bool>("isCampaignOver", true);
    headline = data.getValue<string>("headline", true);
    // The server marks line breaks as $n, e.g. A$nB becomes A, a newline, then B.
    legal = data.getValue<string>("legal", true).Replace("$n", "\n");
    body = data.getValue<string>("body", true);
    // Read as object and converted, so any numeric type the server sends is accepted.
    version_required_ios = Convert.ToInt32(data.getValue<object>("version_required_ios", true));
    version_required_android = Convert.ToInt32(data.getValue<object>("version_required_android", true));
    version_required = Convert.ToInt32(data.getValue<object>("version_required", true));


    // An element that is not a dictionary raises InvalidCastException, rethrown with the whole
    // status data; errors from the element constructors pass through unchanged.
    try {
      banners = (from dict in data.getValue<List<object>>("banners", true)
                                                 select new ServerResponse((Dictionary<string, object>)dict))
                                                   .Select(info => new ServerBanner(info)).ToList();
    } catch (InvalidCastException e) {
      throw new ServerResponse.InvalidResponseException("Invalid banners value: " + e.Message, data.data);
    }


    try {
      frontpages = (from dict in data.getValue<List<object>>("frontpage", true)
                                                 select new ServerResponse((Dictionary<string, object>)dict))
                                                   .Select(info => new ServerFrontpage(info)).ToList();
    } catch (InvalidCastException e) {
      throw new ServerResponse.InvalidResponseException("Invalid frontpage value: " + e.Message, data.data);
    }

    // ServerPrize matches prizes to partners by id through the status returned by MApp, so a
    // partner absent from this list makes its prizes legacy prizes.
    try {
      partners = (from dict in data.getValue<List<object>>("partners", true)
                                                 select new ServerResponse((Dictionary<string, object>)dict))
                                                   .Select(info => new ServerPartner(info)).ToList();
    } catch (InvalidCastException e) {
      throw new ServerResponse.InvalidResponseException("Invalid partners value: " + e.Message, data.data);
    }

  }
}
