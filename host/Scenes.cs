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
            Player.RegisterScene(MAppConstants.SCENE_ONBOARDING, OnboardingScene);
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
    
        static SlideIndexIndicator Indicator(string name, Transform parent, int pages)
        {
            var indicator = Add<SlideIndexIndicator>(name, parent);
            indicator.numberOfIndicators = pages;
            indicator.iconActive = Sprite("dotActive");
            indicator.iconPassive = Sprite("dotPassive");
            return indicator;
        }

        static SwipeDetector Swipes(string name, Transform parent)
        {
            var swipes = Add<SwipeDetector>(name, parent);
            swipes.onSwipeStart = new SwipeDetector.UpdateEvent();
            swipes.onUpdate = new SwipeDetector.UpdateEvent();
            swipes.onSwipeEnd = new SwipeDetector.SwipeEvent();
            return swipes;
        }

        static void OnboardingScene()
        {
            var canvas = Canvas();
            var control = Add<OnboardingSceneControl>("onboarding", canvas.transform);
            for (int i = 1; i <= 4; i++)
            {
                var slide = Panel<Panel>("slide" + i, canvas.transform);
                Label("slideText" + i, slide.transform, "Trin " + i);
                control.slides.Add(slide.gameObject);
            }
            var icon = Node("slideIcon", control.slides[1].transform);
            var rotate = control.slides[1].AddComponent<UIAnimationRotate>();
            rotate.target = icon;
            rotate.endPos = 360f;
            Button("done", control.slides[3].transform, control.Complete, "Kom i gang");
            control.slideIndexIndicator = Indicator("slideIndicator", canvas.transform, 4).gameObject;
            control.skip = Button("skip", canvas.transform, control.SkipToLastSlide, "Spring over").gameObject;
            var swipes = Swipes("swipes", canvas.transform);
            swipes.onSwipeStart.AddListener(control.onSwipeStart);
            swipes.onUpdate.AddListener(control.onSwipeUpdate);
            swipes.onSwipeEnd.AddListener(control.onSwipeEnd);
        }
    }
}
