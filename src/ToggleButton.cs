/*
 * Turns a Button into a two-state switch: each click flips toggled, shows the matching sprite and
 * passes this component to didToggle when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class ToggleButton : MonoBehaviour {
    public bool toggled;
    
    public Sprite toggledSprite, untoggledSprite;
    /// <summary>
    /// Receives the component as object, so listeners must cast it back.
    /// </summary>
    public Action<object> didToggle;
    
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => {
            toggle();
        });
    }
    
    void toggle()
    {
        toggled = !toggled;
        
        GetComponent<Image>().sprite = toggled ? toggledSprite : untoggledSprite;
        
        if (didToggle != null){
            didToggle(this);
        }
    }
}
