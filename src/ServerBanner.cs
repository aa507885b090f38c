/*
 * Builds a banner from one reply dictionary, requiring id, title and message; id accepts any
 * convertible numeric type.
 */
using System;
using UnityEngine;

public class ServerBanner {
  public int id;
  public string title;
  public string message;

  public ServerBanner(ServerResponse data) {
    id = Convert.ToInt32(data.getValue<object>("id"));
    title = data.getValue<string>("title");
    message = data.getValue<string>("message");
  }
}
