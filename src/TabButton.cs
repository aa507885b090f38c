/*
 * Swaps the sprite of the Image on the same GameObject to show whether the button is selected.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
    private bool selected = false;

    public Sprite selectedImage;
    public Sprite unselectedImage;

    /// <summary>
    /// The setter always refreshes the sprite, even when the value does not change; assigning the
    /// field directly would not refresh it.
    /// </summary>
    public bool Selected { get { return selected; } set { selected = value; updateSelected(); } }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void updateSelected()
    {
        if (Selected)
        {
            GetComponent<UnityEngine.UI.Image>().sprite = selectedImage;
        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().sprite = unselectedImage;
        }
    }
}
