/*
 * A reusable dialog with a headline, body, OK and optional Cancel buttons, up to three input
 * fields, and an error label. Callers fill it with setData, which also hides all inputs, and may
 * then call setInputs to show some. OK hands true to the stored callback, while Cancel only plays
 * the closing animation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MessagePopup : Panel
{
	public Sprite inputFieldBgError;
	public Sprite inputFieldBgNormal;
	public Text headline;
	public Text body;
	public Button okButton;
	public Button cancelButton;
	public InputField input1;
	public InputField input2;
	public InputField input3;
	[SerializeField]
	private Text errorMessage;
	public GameObject background;
	public GameObject contents;
	public Action<object> okAction;

	public override void Start()
	{

		base.Start();
		// Listeners are added once in Start, so okAction is read at click time and the latest
		// setData callback is used.
		cancelButton.onClick.AddListener(() =>
		{
			animateOut();
		});
		okButton.onClick.AddListener(() =>
		{
			// okAction is invoked without a null check, so setData must run before OK is clicked.
			okAction(true);
		});
		errorMessage.gameObject.SetActive(false);
	}
	public void showError(string error, InputField field = null)
	{
		// Only an exact empty string hides the label; any other value is shown.
		if (error == string.Empty)
		{
			errorMessage.gameObject.SetActive(false);
		}
		else
		{
			errorMessage.text = error;
			errorMessage.gameObject.SetActive(true);
		}
	}

	public void setData(string headline, string body, string ok, string cancel, Action<object> okAction)
	{
		okButton.gameObject.SetActive(true);
		this.headline.text = headline;
		this.body.text = body;
		this.okAction = okAction;
		okButton.GetComponentInChildren<Text>().text = ok;
		// A null cancel label hides the Cancel button, giving a single-button dialog.
		cancelButton.gameObject.SetActive(cancel != null);
		if (cancel != null)
		{
			cancelButton.GetComponentInChildren<Text>().text = cancel;
		}
		setInputs(null,null,null); //reset input fields.
	}

	/// <summary>
	/// A null value hides its field; any other value becomes the placeholder text of a visible
	/// field.
	/// </summary>
	public void setInputs(string value1 = null, string value2 = null, string value3 = null)
	{
		input1.gameObject.SetActive(value1 != null);
		input1.placeholder.GetComponent<Text>().text = value1;
		input2.gameObject.SetActive(value2 != null);
		input2.placeholder.GetComponent<Text>().text = value2;
		input3.gameObject.SetActive(value3 != null);
		input3.placeholder.GetComponent<Text>().text = value3;
	}
	public void animateIn()
	{
		float length = 0.5f;
		CustomAnimator.Fade(background, 0F, 1f, length);
		CustomAnimator.Scale(contents, 0F, 1f, length);
	}
	public void animateOut()
	{
		float length = 0.5f;
		CustomAnimator.Fade(background, 1F, 0f, length);
		// Unlike animateIn, this passes "Close" and this object to CustomAnimator along with the
		// scale-down.
		CustomAnimator.Scale(contents, 1F, 0f, length, "Close", gameObject);
	}
}
