/*
 * Drives the receipt scanning flow across panels: the camera panel on start, a flash and a sliding
 * confirm screen after a photo, then the submitting panel while the photo goes to an OCR service.
 * The service's result or error callbacks either show the error panel or forward the recognized
 * text to the server, whose success ends in the submitting panel's success state. GoToSpin and
 * Cancel release the camera before loading the next scene.
 */
using UnityEngine;
using System;
using System.Threading.Tasks;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScanSceneControl : MonoBehaviour {

    #pragma warning disable CS0649

    public GameObject webcam;
    public GameObject cameraScreen;
    public GameObject resultScreen;
    public GameObject confirmScreen;
    public GameObject flashScreen;
    public GameObject errorScreen;

    /// <summary>
    /// These properties look the component up on every access rather than caching it.
    /// </summary>
    private MCamera cam {
        get {
            return webcam.GetComponent<MCamera>();
        }
    }

    private NavigationController navigationController {
        get {
            return this.gameObject.GetComponent<NavigationController>();
        }
    }

    private OCRWebservice ocrService {
        get {
            return this.gameObject.GetComponent<OCRWebservice>();
        }
    }

	// Use this for initialization
	void Start () {
        // Zero duration hides the flash overlay immediately.
        flashScreen.GetComponent<Image>().CrossFadeAlpha(0, 0, false);
        webcam.GetComponent<Renderer>().enabled = true;
        navigationController.navigateToPanel(cameraScreen);
	}

    public void CameraShutterButtonPressed () {
        cam.TakePhoto();
        // Jumping to full opacity and then fading out over two seconds produces the flash.
        flashScreen.GetComponent<Image>().CrossFadeAlpha(1, 0f, false);
        flashScreen.GetComponent<Image>().CrossFadeAlpha(0, 2, false);
        showConfirmScreen();
    }

    public void RetakePhoto () {
        webcam.GetComponent<Renderer>().enabled = true;
        cam.Retry();
        hideConfirmScreen();
        navigationController.navigateToPanel(cameraScreen);
    }

    public void AcceptPhoto () {
        // The webcam image is hidden while the photo is processed; RetakePhoto turns it back on.
        webcam.GetComponent<Renderer>().enabled = false;
        navigationController.navigateToPanel(resultScreen);
        resultScreen.GetComponent<PanelSubmitting>().Open();
        ocrService.Post();
        Debug.Log("Posted for OCR");
    }

    void showConfirmScreen () {
        iTween.MoveTo(confirmScreen, new Vector3(0f, 0f, 0f), .3f);
    }

    void hideConfirmScreen () {
        float h = confirmScreen.GetComponent<RectTransform>().rect.height;
        // Moves down 1.5 times its height, e.g. a 400-high screen goes to y -600, while
        // showConfirmScreen brings it back to 0.
        iTween.MoveTo(confirmScreen, new Vector3(0f, -h*1.5f, 0f), 2f);
    }

    public void OCRWebServiceResult (string result)
    {
        Debug.Log("Scan result: "+result);
        // Only this exact reply counts as unreadable; any other text is sent on as the scan
        // result.
        if (result == "No recognized text !"){
            ShowError("Vi kan ikke genkende din kvittering.\n• Husk at få ordet MasterCard med i billedet.\n• Husk tage tage billedet hvor der er rigeligt lys\n• Sørg for at billedet er skarpt\n• Hvis kvitteringen er beskadiget så prøv evt igen, med en anden MasterCard kvittering.", "Ups!");
        } else {
            Debug.Log("Sending result to parse:" + result);
            var server = MApp.instance.server;
            server.scanResult(result).ContinueOn(server.queue, task => {
                serverCallback(task);
            });
        }
    }

    private void serverCallback(Task task) {
        // A failed task shows its first inner exception's message under the default headline.
        if (task.IsFaulted) {
            var error = task.Exception.InnerExceptions.First().Message;
            ShowError(error, "Hov!");
        } else {
            resultScreen.GetComponent<PanelSubmitting>().ShowSuccess();
        }
    }

    public void OCRWebServiceError (string error)
    {
        print(error);
        ShowError("Vi kan desværre ikke få forbindelse. Check din internetforbindelse og prøv igen.", "Øv!");
    }

    public void ShowError (string body, string headline="Hov!") {
        errorScreen.GetComponent<DynamicErrorPanel>().SetTexts(headline, body);
        errorScreen.GetComponent<Panel>().Open();
    }

    public void GoToSpin () {
        cam.Release();
        SceneManager.LoadScene(MAppConstants.SCENE_SPIN);
    }

    public void Cancel () {
        cam.Release();
        SceneManager.LoadScene(MAppConstants.SCENE_CAMERA);
    }
}
