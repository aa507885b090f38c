using UnityEngine;

/// <summary>
/// Shows the live camera preview on a renderer, correcting rotation, aspect ratio and mirroring,
/// and captures a still image.
/// </summary>
public class MCamera : MonoBehaviour {

	/// Used for debugging purposes. When enabled OnGUI renders helper information like rotation
	public bool showDebug;

	/// The camera we will use for taking pictures, pick the best camera available on the device
	private string deviceName;

	/// Our webcam texture, used for creating a preview and for holding the camera images
	private WebCamTexture webCam;

	/// The material that is used for rendering the camera
	/// We will use this to insert rotation into the shader to fix inverted pictures
	private Material material;

	void Start () {
		// Find the best camera to use
		WebCamDevice[] devices = WebCamTexture.devices;
		foreach (var device in devices)
		{
			// Prefer back facing
			if (!device.isFrontFacing)
			{
				deviceName = device.name;
				break;
			}
		}

		// If no back facing cameras were found, the first one will be used
		if (deviceName == null && devices.Length > 0) {
			// With no cameras, deviceName stays null and the default device is requested.
			deviceName = devices [0].name;
		}

		print("deviceName: " + deviceName);

		// Create the webcam texture and give it to the renderer and the shader
		webCam = new WebCamTexture(deviceName, 1024, 1024);
		material = GetComponent<Renderer> ().material;

		material.mainTexture = webCam;

		webCam.Play ();
	}

	public void Release(){
		webCam.Stop ();
		webCam = null;
		material = null;
	}

	public void TakePhoto(){
		webCam.Pause ();

		print ("click");
	}

	public void Retry(){
		// Resume camera recording
		webCam.Play();
		GetComponent<Renderer>().enabled = true;
	}

	public byte[] GetBytes(){
		// converts image into an array of bytes 
		Texture2D t = new Texture2D(webCam.width, webCam.height);
		t.SetPixels (webCam.GetPixels ());
		t.Apply ();
		byte[] b = t.EncodeToPNG ();
		Destroy (t);
		return b;
	}
	
	void Update () {
		if (webCam == null) {
			return;
		}
		// Find out by how much we need to rotate the image to make it face the correct way
		transform.rotation = Quaternion.AngleAxis (webCam.videoRotationAngle, -Vector3.forward);

		// Determine the scale inside of the UI to accurately render the aspect ratio
		var screenAspect = (float)Screen.width / Screen.height;
		var webCamAspect = (float)webCam.width / webCam.height;
		// At 90 or 270 degrees the displayed width and height are swapped. For example, a 4:3 feed
		// rotated 90 degrees uses an aspect of 0.75.
		var shouldFlip = (webCam.videoRotationAngle / 90) % 2 != 0;
		if (shouldFlip) {
			webCamAspect = 1 / webCamAspect;
		}

		// Find the limited dimension and scale it no more than 1
		float x, y;
		if (webCamAspect < screenAspect) {
			x = webCamAspect;
			y = 1f;
		} else {
			x = screenAspect;
			// Example: with a screen aspect of 0.5 and a webcam aspect of 0.75, x is 0.5 and y is
			// about 0.667.
			y = screenAspect/webCamAspect;
		}

		// Performing scale
		if (shouldFlip) {
			transform.localScale = new Vector3 (y, x, 1f);
		} else {
			transform.localScale = new Vector3 (x, y, 1f);
		}

		// Set everything up for the shader and the webcam. Covers all 4 possibilities of rotation
		var shouldFlipH = webCam.videoVerticallyMirrored;
		// An offset of 1 combined with a scale of -1 flips the texture vertically.
		material.mainTextureOffset = new Vector2(0, shouldFlipH ? 1 : 0);
		material.mainTextureScale = new Vector2(1, shouldFlipH ? -1 : 1);
	}

	void OnGUI()
	{
		if (showDebug && webCam != null)
		{
			var text = "web cam size = " + webCam.width + " x " + webCam.height;
			text += "\nrotation = " + webCam.videoRotationAngle;
			text += "\nscreen size = " + Screen.width + " x " + Screen.height;

			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text);
		}
	}
}
