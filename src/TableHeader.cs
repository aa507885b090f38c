/*
 * Holds a header's Text label so other code can set its title.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableHeader : MonoBehaviour {
    public Text title;
}
