/*
 * Popup that shows a campaign's full headline and description, fading its background and scaling
 * its contents in when shown and out when the close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaffleModal : Panel {

    [Header("RaffleModal")]
    #pragma warning disable CS0649
    [SerializeField]
    private GameObject background;
    [SerializeField]
    private GameObject contents;
    [SerializeField]
    private Text description;
    [SerializeField]
    private Button closeButton;
    #pragma warning restore CS0649

    private URL readMoreLink;
    private URL termsLink;

    public override void Start () {
        base.Start();

        closeButton.onClick.AddListener(() => this.animateOut());
    }

    public void show(string description, string headline) {
        // The headline is wrapped in rich-text tags, black at size 35, and sits above a blank line
        // and the description.
        string text =
                "<color=#000000><size=35>"+headline+"</size></color>\n\n"
                + description;
        this.description.text = text;
        Open();
        animateIn();
    }

    private void animateIn() {
        // Matches animateOut's duration, so both directions take half a second.
        var time = 0.5f;
        CustomAnimator.Fade(background, 0f, 1f, time);
        CustomAnimator.Scale(contents, 0f, 1f, time, null, null);
    }

    private void animateOut() {
        var time = 0.5f;
        CustomAnimator.Fade(background, 1f, 0f, time);
        CustomAnimator.Scale(contents, 1f, 0f, time, "Close", gameObject);
    }

}
