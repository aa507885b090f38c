using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

/// <summary>
/// The start of the game, kept across scenes: signs the player in, loads the campaign status and
/// opens the first scene. It pumps the server's job queue every frame.
/// </summary>
public class MApp : MonoBehaviour
{
    public static MApp instance;

    public string spoofUserName = string.Empty;
    public WaitScreen waitScreen;

    public ParseServer server;
    public ServerPrize pendingPrize;
    public ServerQuiz waitingQuiz;

    private ServerStatus status;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        connect();
    }

    void Update()
    {
        if (server != null)
        {
            server.Update();
        }
    }

    public ServerStatus GetStatus()
    {
        return status;
    }

    // Handler for the wait screen's retry button
    public void retry()
    {
        connect();
    }

    void connect()
    {
        server = new ParseServer();
        server.setup();
        server.authenticate().ContinueWith(task => {
            task.ThrowIfFailed();
            return server.getStatus();
        }).Unwrap().ContinueOn(server.queue, onStatus);
    }

    void onStatus(Task<ServerStatus> task)
    {
        if (task.IsFaulted)
        {
            waitScreen.showFailure(task.Exception.Flatten().InnerExceptions.First().Message);
            return;
        }
        status = task.Result;
        if (status.over)
        {
            waitScreen.showCampaignOver(status.headline, status.body);
            return;
        }
        StartCoroutine(openFirstScene());
    }

    IEnumerator openFirstScene()
    {
        foreach (var partner in status.partners)
        {
            yield return partner.logoLink.loadSprite();
            yield return partner.wheelIconLink.loadSprite();
        }

        if (PlayerPrefs.GetInt(MAppConstants.COMPLETED_ONBOARDING_NEWVERSION) != 1)
        {
            SceneManager.LoadScene(MAppConstants.SCENE_ONBOARDING);
            yield break;
        }

        server.getQuiz().ContinueOn(server.queue, task => {
            if (task.IsFaulted)
            {
                SceneManager.LoadScene(MAppConstants.SCENE_CAMERA);
            }
            else
            {
                waitingQuiz = task.Result;
                SceneManager.LoadScene(MAppConstants.SCENE_QUIZ);
            }
        });
    }
}
