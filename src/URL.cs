using UnityEngine;
using System.Collections;

public class URL {
  public string link;
  public Sprite spriteResult;

  public URL(string link) {
    this.link = link;
  }

  /*
   * loadSprite - downloads the image behind the link into spriteResult
   */
  public IEnumerator loadSprite() {
    var www = new WWW(link);
    yield return www;

    if (string.IsNullOrEmpty(www.error)) {
      var texture = www.texture;
      spriteResult = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    } else {
      Debug.Log("Could not load " + link + ": " + www.error);
    }
  }
}
