using UnityEngine;

/// <summary>
/// Slides the current panel out to the left and the next one in from the right.
/// </summary>
public class NavigationController : MonoBehaviour
{
    public GameObject currentPanel;
    public float time = 0.3f;

    public void navigateToPanel(GameObject panel)
    {
        if (panel == currentPanel)
        {
            return;
        }
        if (currentPanel != null)
        {
            slide(currentPanel, 0f);
        }
        panel.SetActive(true);
        panel.GetComponent<Panel>().animatablePosition = 1f;
        slide(panel, 0.5f);
        currentPanel = panel;
    }

    void slide(GameObject panel, float to)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", time,
            "from", panel.GetComponent<Panel>().animatablePosition,
            "to", to,
            "EaseType", "easeOutCubic",
            "onupdate", "SetAnimatablePosition",
            "onupdatetarget", panel
        ));
    }
}
