/*
 * Shows the progress and success states of a submission panel. Open sets the submitting texts,
 * opens the base Panel and starts a scan line bouncing up and down. Open also hides the success
 * elements, so the panel can be opened again. ShowSuccess switches to the success texts, stops and
 * hides the scan line, and pops in the success icon and button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Presents a UI to the user while submitting the receipt to OCR and server:
/// </summary>
public class PanelSubmitting : Panel {

	public Text headline;
	public Text body;

	public GameObject scanLine;
	public GameObject successIcon;
	public GameObject successButton;

	public string successHeadlineText;
	public string successBodyText;
	public string submittingHeadlineText;
	public string submittingBodyText;

	public override void Open() {
		headline.text = submittingHeadlineText;
		body.text = submittingBodyText;

		base.Open ();

		scanLine.SetActive(true);
		ScanlineLoop ();

		// Reset - hide these
		successIcon.SetActive(false);
		successButton.SetActive(false);
	}

	public void ShowSuccess() {
		headline.text = successHeadlineText;
		body.text = successBodyText;

		// Stops the ping-pong tween that ScanlineLoop attached to scanLine, before the scan line
		// is hidden.
		iTween.Stop(scanLine);
		scanLine.SetActive(false);

		// Show success sketchmark elements
		ScaleUp (successIcon, 0.4);
		successIcon.SetActive (true);

		// The 0.2 s delay makes the button appear slightly after the icon starts growing.
		ScaleUp (successButton, 0.5, 0.2);
		successButton.SetActive (true);
	}

	/// <summary>
	/// ScaleFrom animates from a zero scale back to the object's current scale, which makes the
	/// element pop in.
	/// </summary>
	private void ScaleUp(GameObject go, double time, double delay = 0) {
		Hashtable hash = new Hashtable ();
		hash.Add ("time", time);
		hash.Add ("scale", new Vector3 (0f, 0f, 0f));
		hash.Add ("delay", delay);
		hash.Add ("EaseType", "easeOutBack");

		iTween.ScaleFrom (go, hash);
	}
	
	private void ScanlineAppear(){
		scanLine.SetActive(true);

		Hashtable hash = new Hashtable ();
		hash.Add ("time", 1.30);
		hash.Add ("scale", new Vector3(0.0f, 0.0f, 0.0f));
		hash.Add ("EaseType", "easeOutBack");

		iTween.ScaleFrom (scanLine, hash);



	}
	private void ScanlineLoop (){
		var rt = scanLine.GetComponent<RectTransform>();

		// The scan line moves from y = 139 to y = -139 and back, with each leg taking 5 s, while
		// keeping its current x.
		Vector2 fromPos = new Vector2(rt.anchoredPosition.x, -139);
		Vector2 toPos = new Vector2(rt.anchoredPosition.x, 139);

		Hashtable hash = new Hashtable ();
		hash.Add ("time", 5);
		hash.Add ("from", toPos);
		hash.Add ("to", fromPos);
		hash.Add ("onupdatetarget", this.gameObject);
		hash.Add ("onupdate", "MoveGuiElement");
		hash.Add ("EaseType", "easeInOutCubic");
		hash.Add("LoopType", "pingPong");
		iTween.ValueTo (scanLine, hash);
	}
	

	
	/// <summary>
	/// iTween onupdate callback that receives each interpolated Vector2 from the scan line tween.
	/// </summary>
	public void MoveGuiElement(Vector2 position){
		var rt = scanLine.GetComponent<RectTransform>();
		rt.anchoredPosition = position;
	}

}
