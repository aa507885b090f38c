using UnityEngine;

/// <summary>
/// A screen that slides sideways: an animatablePosition of 0.5 is on screen, 0 and 1 are off to
/// the left and right.
/// </summary>
public class Panel : MonoBehaviour
{
    private float position = 1f;

    public float animatablePosition
    {
        get { return position; }
        set { SetAnimatablePosition(value); }
    }

    public void SetAnimatablePosition(float value)
    {
        position = value;
        var rt = GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2((value - 0.5f) * 2f * Screen.width, rt.anchoredPosition.y);
    }

    public virtual void Start()
    {
        SetAnimatablePosition(position);
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        SetAnimatablePosition(0.5f);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
