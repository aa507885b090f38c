/*
 * Builds one front-page entry from a reply, mapping headline, title and the lowercase imagelink
 * key, all required.
 */
using UnityEngine;

public class ServerFrontpage {
  public string smallTitle;
  public string bigTitle;
  public URL imageLink;

  public ServerFrontpage(ServerResponse data) {
    smallTitle = data.getValue<string>("headline");
    bigTitle = data.getValue<string>("title");
    imageLink = new URL(data.getValue<string>("imagelink"));
  }
    
}
