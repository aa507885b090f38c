using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A prize's details with two action buttons; closing removes it.
/// </summary>
public class ModalView : MonoBehaviour {
    public Text title;
    public Text text;
    public Image logo;
    public Button button;
    public Text buttonTitle;
    public Button button2;
    public Text buttonTitle2;
    public Button closeButton;

    void Start() {
        closeButton.onClick.AddListener(Close);
    }

    public void Close() {
        Destroy(gameObject);
    }
}
