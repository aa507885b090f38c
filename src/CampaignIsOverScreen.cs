/*
 * Holds the headline and body Text fields that show the campaign-over message.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignIsOverScreen : MonoBehaviour {

	public Text headline;
	public Text body;

	void Start () {
	
	}

	void Update () {
	
	}
}
