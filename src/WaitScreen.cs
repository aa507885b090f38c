/*
 * Status screen whose retry button is hidden at start and by tryAgain, and shown only by
 * showFailure with a fixed title; showCampaignOver sets both texts and leaves the button as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitScreen : MonoBehaviour
{
    public Text title;
    public Text body;
    public GameObject button;

    void Start()
    {
        button.SetActive(false);
    }

    public void showFailure(string message)
    {
        title.text = "Kunne ikke kontakte serveren";
        body.text = message;

        button.SetActive(true);
    }

    public void showCampaignOver(string titleText, string bodyText)
    {
        title.text = titleText;
        body.text = bodyText;
    }

    public void tryAgain()
    {
        button.SetActive(false);
    }

}
