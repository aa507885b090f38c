/*
 * Displays one quiz answer with a checkbox sprite; selecting it shows the checked sprite and
 * passes this answer to onSelection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuizAnswer : MonoBehaviour {

    [SerializeField]
    private Text text = null;

    [SerializeField]
    private Image checkbox = null;

    [SerializeField]
    private Sprite checkedSprite = null;

    [SerializeField]
    private Sprite uncheckedSprite = null;

    public Action<QuizAnswer> onSelection;

    public void setText(string text) {
        this.text.text = text;
    }

    public void setSelected(bool selected) {
        checkbox.sprite = selected ? checkedSprite : uncheckedSprite;
        // Only selection raises onSelection, so deselecting the other answers never calls back.
        if (selected) {
            onSelection(this);
        }
    }

}
