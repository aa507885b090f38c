using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class PushTests
    {
        [Fact]
        public void PushShowsOnePanelAfterTheCameraOpenedTwice()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            // The camera scene is loaded twice, yet a push must still produce exactly one panel.
            Player.LoadScene(MAppConstants.SCENE_CAMERA);
            Player.LoadScene(MAppConstants.SCENE_CAMERA);
            Player.RunFrames(1);
            var handler = MApp.instance.GetComponent<PushHandler>();
            Assert.Equal("push-" + SystemInfo.deviceUniqueIdentifier, handler.token);
            Assert.Equal("Registered", handler.status);

            Game.Command("push Ny kampagne i dag");
            var panel = Assert.Single(Game.Named("errorPanel"));
            // The push panel is parented to the scene's Canvas.
            Assert.Same(GameObject.Find("Canvas").transform, panel.transform.parent);
            Assert.Equal("Ny meddelelse", TextOf("errorHeadline"));
            Assert.Equal("Ny kampagne i dag", TextOf("errorBody"));
        }
    }
}
