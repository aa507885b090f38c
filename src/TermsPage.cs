/*
 * Wires the continue button to record acceptance as 1 under TERMS_ACCEPTED in PlayerPrefs and then
 * load the scan scene; openTerms opens an external page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TermsPage : MonoBehaviour {
    public Button continueButton;
    
    void Start()
    {
        continueButton.onClick.AddListener(done);
    }

    public void openTerms()
    {
        Application.OpenURL("https://google.com");
    }

    void done()
    {
        PlayerPrefs.SetInt(MAppConstants.TERMS_ACCEPTED, 1);

        SceneManager.LoadScene(MAppConstants.SCENE_SCAN);
    }
}
