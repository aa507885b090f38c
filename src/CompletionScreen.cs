/*
 * Runs the buttons of a post-win screen. Share initializes the Facebook SDK on first use, and both
 * of its paths meet in callback, which posts a fixed campaign link; shareCallback logs the
 * outcome. The other buttons load the camera, prizes or tickets scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class CompletionScreen : MonoBehaviour
{	
	public UnityEngine.UI.Text goldenTicketDescription;
	public void Share()
	{
		if (!Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.Init(callback);
		}
		else
		{
			callback();
		}
	}
	
	void callback()
	{
		// Reached both after Init and directly, so the flag is checked again; if the SDK still
		// isn't initialized, nothing is shared.
		if (!Facebook.Unity.FB.IsInitialized)
		{
			return;
		}
		
		Facebook.Unity.FB.ActivateApp ();
		
		string sentence = "Haps, der snuppede jeg én af de 49.000 præmier i NortaVexs ScanSpin&Win konkurrence! Klik hér, download App’en og vind gavekort fra Star Tours, Zalando, Blockbuster, Baresso mm.";
		string name = "Scan Spin & Win";
		string link ="http://campaign.example/spinwin";
		string picture = "https://share.example/fb-share.jpg";
		
		Facebook.Unity.FB.ShareLink ( new Uri(link), name, sentence, new Uri(picture),  shareCallback );
	}
	
	private void shareCallback(Facebook.Unity.IShareResult result) {
		if (result.PostId != null) {
			print ("Shared");
		} else {
			print ("Failed");
		}
	}

	public void Scan()
	{
		SceneManager.LoadScene (MAppConstants.SCENE_CAMERA);
	}

	public void goToVouchers()
	{
		SceneManager.LoadScene (MAppConstants.SCENE_PRIZES);
	}
	public void goToTickets()
	{
		SceneManager.LoadScene (MAppConstants.SCENE_TICKETS);
	}
}
