/*
 * Fills a title block: each non-null title string replaces its label, while null leaves the old
 * text, and the image is reloaded from a link by a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TitlePage : MonoBehaviour {

    [SerializeField]
    private Text smallTitle, bigTitle;

    [SerializeField]
    private Image image;

    public void setData(string smallTitle = null, string bigTitle = null, URL imagelink = null)
    {
        if (smallTitle != null)
        {
            this.smallTitle.text = smallTitle;
        }

        if (bigTitle != null)
        {
            this.bigTitle.text = bigTitle;
        }

        // Tests the image field, not the link, so a null imagelink still runs loadImage and clears
        // the sprite.
        if (image != null)
        {
            StartCoroutine(loadImage(imagelink));
        }
    }

    IEnumerator loadImage(URL link)
    {
        // Cleared first so an old picture isn't left showing while loading or when there is no
        // link.
        image.sprite = null;

        if (link == null)
        {
            yield break;
        }

        yield return link.loadSprite();

        image.sprite = link.spriteResult;
    }
}
