using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List row for one prize: the partner's logo and name, and the prize's end date.
/// </summary>
public class PrizeCell : MonoBehaviour {
    public Image logo;
    public Text title;
    public Text endDate;
    public Button button;

    public void setEndDate(DateTime date) {
        endDate.text = "Gyldig til " + date.ToString("dd-MM-yyyy");
    }
}
