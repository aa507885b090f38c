/*
 * On start, copies the legal text from the status returned by MApp.instance into the label.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TermsScreen : MonoBehaviour {

    [SerializeField]
    private Text legalText;

    void Start()
    {

        legalText.text = MApp.instance.GetStatus().legal;
    }
}
