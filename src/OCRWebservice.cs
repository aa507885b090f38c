/*
 * Sends the current camera frame to an OCR web service and reports the recognized text back
 * through SendMessage. Start must run before Post, because Start resolves the MCamera from
 * webCameraObject (or from this GameObject) and Post refuses to run without it. Post starts the
 * UploadPNG coroutine, which waits for the request and then calls the method named in onError or
 * onResult on this GameObject. The last recognized text is kept in result and drawn at the top of
 * the screen when outputTestText is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class OCRWebservice : MonoBehaviour {

	public GameObject webCameraObject;
	
	public string onResult = "OCRWebServiceResult";
	public string onError = "OCRWebServiceError";
	public bool outputTestText;

	private MCamera mCam;

	private string licenseCode = "<OCR_LICENSE_CODE>";
	private string userName = "<OCR_USER_NAME>";

	public string ocrURL = "https://www.ocrwebservice.com/restservices/processDocument?gettext=true&language=danish,english";

	private string result = string.Empty;

	// Use this for initialization
	void Start () {
		if (webCameraObject == null) {
			webCameraObject = gameObject;
		}
		mCam = webCameraObject.GetComponent<MCamera> ();
	}


	IEnumerator UploadPNG() {
		byte[] bytes = mCam.GetBytes ();
		
		WWWForm wwwForm = new WWWForm();
		// Basic authorization takes the text "name:code", encodes it as UTF-8 bytes and then as
		// Base64.
		byte[] authBytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}:{1}", userName, licenseCode).ToCharArray());

		Dictionary<string, string> headers = wwwForm.headers;
		headers["Authorization"] = "Basic " + System.Convert.ToBase64String(authBytes);
		headers ["Content-Type"] = "application/json";
		
		WWW w = new WWW(
			ocrURL,bytes, headers);
		
		yield return w;

		if (!String.IsNullOrEmpty(w.error)) {
			Debug.Log("OCR error: " + (w.error));
			SendMessage(onError, w.error);		

		} else {
			try {
				JSONObject j = new JSONObject(w.text);
				// Takes the first element of the first element of the OCRText field; a parse
				// failure or a missing element throws into the catch below.
				result = j.GetField ("OCRText") [0] [0].str;
				
				Debug.Log ("OCR result: " + result);
				SendMessage (onResult, result);
			} catch (Exception) {
				Debug.Log ("Exception thrown while trying to parse OCR response!");
				// A parse failure is still reported through onResult, with a fixed message, not
				// through onError.
				SendMessage (onResult, "No recognized text !");
			}
			
		}
	}
	
	string GetResult() {
		return result;
	}

	void OnGUI()
	{
		if (!outputTestText)
			return;
		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle();
		
		// The label strip and the font are both 2% of the screen height, with integer division: a
		// 1920 px tall screen gives 3840 / 100 = 38 px.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		
		// Style for Label text
		
		style.alignment = TextAnchor.LowerLeft;
		
		style.fontSize = h * 2 / 100;
		
		style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
		
		
		
		string text = string.Format("result: {0}", result);
		
		// Draw the Label text at the top of the screen
		
		GUI.Label(rect, text, style);

	}

	public void Post(){
		if (!mCam) {
			print ("ERROR no MCamera attached");
			return;
		}
		StartCoroutine (UploadPNG ());
	}

}
