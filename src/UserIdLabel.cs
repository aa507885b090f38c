/*
 * Shows the current Parse user's object id in the attached Text, below a "User id:" line.
 */
using UnityEngine;
using Parse;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UserIdLabel : MonoBehaviour {
    // Use this for initialization
    void Start () {
        string id = ParseUser.CurrentUser.ObjectId;
        GetComponent<Text>().text = "User id: \n" + id;
    }
}
