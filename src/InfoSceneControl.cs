/*
 * Button handlers for the info scene: one loads the onboarding scene, and the other two slide the
 * terms panel in and out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InfoSceneControl : MonoBehaviour {

	public Panel terms;

    public void ClickedHowItWorksButton() {
        SceneManager.LoadScene(MAppConstants.SCENE_ONBOARDING);
    }

    public void ClickedTermsAndConditions()
    {
        terms.animatablePosition = 0.5f;
    }

    public void CloseTermsAndConditions()
    {
        terms.animatablePosition = 1f;
    }

}
