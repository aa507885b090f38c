using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu bar with the player's prize and ticket counts.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public Text prizesCount;
    public Text ticketsCount;

    void Start()
    {
        updateNumbers();
    }

    public void updateNumbers()
    {
        var user = MApp.instance.server.currentUser();
        prizesCount.text = user.prizes.ToString();
        ticketsCount.text = user.tickets.ToString();
    }

    public void Disable(bool disabled)
    {
        foreach (var button in GetComponentsInChildren<Button>(true))
        {
            button.interactable = !disabled;
        }
    }
}
