using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Ui;

namespace Host
{
    /// <summary>Builds each scene with the objects its scripts use, named and wired as the scene file holds them.</summary>
    public static class Scenes
    {
        public static string ocrAddress = "http://127.0.0.1:8090";
        static GameObject errorPrefab;

        public static void RegisterAll()
        {
            errorPrefab = Player.MakePrefab(ErrorPanel);
            Player.RegisterScene(MAppConstants.SCENE_MAIN, MainScene);
        }

        static GameObject ErrorPanel()
        {
            var panel = Panel<DynamicErrorPanel>("errorPanel", null);
            panel.headline = Label("errorHeadline", panel.transform);
            panel.body = Label("errorBody", panel.transform);
            Button("closeError", panel.transform, panel.Close, "Luk");
            return panel.gameObject;
        }

        static void MainScene()
        {
            var canvas = Canvas();
            var app = Node("MApp");
            var mApp = app.AddComponent<MApp>();
            app.AddComponent<PushHandler>().errorPrefab = errorPrefab;
            app.AddComponent<PushNotificationsIOS>();
            var wait = Add<WaitScreen>("waitScreen", canvas.transform);
            wait.title = Label("waitTitle", wait.transform, "Vent venligst");
            wait.body = Label("waitBody", wait.transform);
            wait.button = Button("retry", wait.transform, wait.tryAgain, "Prøv igen").gameObject;
            wait.button.GetComponent<Button>().onClick.AddListener(mApp.retry);
            mApp.waitScreen = wait;
        }
    }
}
