using UnityEngine.UI;

public class DynamicErrorPanel : Panel
{
    public Text headline;
    public Text body;

    public void SetTexts(string headlineText, string bodyText)
    {
        headline.text = headlineText;
        body.text = bodyText;
    }
}
