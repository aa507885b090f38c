using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Chooses the opening panel for the camera scene and routes the user through the legal terms and
/// intro screens.
/// </summary>
public class CameraSceneController : MonoBehaviour {

    public GameObject errorScreen;
    public GameObject introScreen;
    public GameObject introLegal;
    public GameObject introScreen2;
    public GameObject mainMenu;
    public GameObject campaignOverScreen;

    public RectTransform scrollRect;
    public RectTransform content;
    public GameObject buttons;

    /// <summary>
    /// This runs in Awake, so it can override NavigationController.currentPanel before other
    /// components read it in Start.
    /// </summary>
    void Awake()
    {
        // Check if the campaign is over
        if (MApp.instance != null && MApp.instance.GetStatus() != null && MApp.instance.GetStatus().over)
        {
            NavigationController nc = base.gameObject.GetComponent<NavigationController>();
            // Set the current panel to the campaign end screen
            nc.currentPanel = campaignOverScreen;

            CampaignIsOverScreen s = campaignOverScreen.GetComponent<CampaignIsOverScreen>();
            s.headline.text = MApp.instance.GetStatus().headline;
            s.body.text = MApp.instance.GetStatus().body;

            // The value 0.5 puts a panel in the centre of the screen, and 0 and 1 place it off to
            // either side.
            campaignOverScreen.GetComponent<Panel>().animatablePosition = 0.5f;
        }
        else
        {
            // First time opening scene: Assume currentPanel to be "introScreen",
            // overriding the current panel in NavigationController. Also snap panel to 0.5f
            NavigationController nc = base.gameObject.GetComponent<NavigationController>();
            {
                nc.currentPanel = introScreen;
            }
            
            introScreen.GetComponent<Panel>().animatablePosition = 0.5f;
        }

        // Prompt user with push notification dialog
        if (MApp.instance != null)
        {
            MApp.instance.GetComponent<PushHandler>().RegisterForPushNotifications();
        }
    }
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Scrolled to the bottom and has content?
        if (content.localPosition.y + 10f > content.rect.height)
        {
            if (content.rect.height > 0)
            {
                var group = buttons.GetComponent<CanvasGroup>();
                group.alpha = 1;
                group.interactable = true;
            }
        }
    }

    // Handler for the _Start camera_ button
    public void StartRegularCameraFlow()
    {
        if (PlayerPrefs.GetInt(MAppConstants.TERMS_ACCEPTED) == 1)
        {
            SceneManager.LoadScene(MAppConstants.SCENE_SCAN);
        }
        else
        {
            SceneManager.LoadScene(MAppConstants.SCENE_TERMS);
        }
    }

    // Event triggered from the "accept legal conditions" button
    public void LegalAccept()
    {
        PlayerPrefs.SetInt(MAppConstants.TERMS_ACCEPTED, 1);

        // Navigate to campaign introduction screen
        base.gameObject.GetComponent<NavigationController>().navigateToPanel(introScreen2);
    }

    // Event triggered from the "reject legal conditions" button
    public void LegalReject()
    {
        // Navigate to campaign introduction screen
        base.gameObject.GetComponent<NavigationController>().navigateToPanel(introScreen);
    }


    // It the legal conditions has not been accepted, show them.
    // Otherwise, display the campaign introduction
    public void ShowIntroLegal()
    {
        if (PlayerPrefs.GetInt(MAppConstants.TERMS_ACCEPTED) == 1)
        {
            base.gameObject.GetComponent<NavigationController>().navigateToPanel(introScreen2);
        }
        else
        {
            base.gameObject.GetComponent<NavigationController>().navigateToPanel(introLegal);
        }
    }

    public void CompleteIntro()
    {
        // Writes 0 to mark the first-run intro as done, and Onboarding's Complete sets it back to
        // 1.
        PlayerPrefs.SetInt(MAppConstants.CAMERA_FIRSTRUN, 0);
        StartRegularCameraFlow();
    }

    public void showInfo()
    {
        SceneManager.LoadScene(MAppConstants.SCENE_INFO);
    }
}
