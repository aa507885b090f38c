using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class OnboardingTests
    {
        /// <summary>
        /// 0.5 is the on-screen position; a slide swiped past sits at 0.
        /// </summary>
        static float position(string slide) { return Game.Find(slide).GetComponent<Panel>().animatablePosition; }

        [Fact]
        public void SwipingToTheLastSlideAndDoneOpensTheCamera()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            var icon = Game.Find("slideIcon").transform;
            // Start the icon at 90 degrees to show that it turns from where it stands, not from 0.
            icon.rotation = Quaternion.Euler(0, 0, 90);
            Player.RunFrames(2);

            // A 100 px drag is too short to change slide, so slide1 stays on screen.
            Game.Drag(new Vector2(900, 900), new Vector2(800, 900));
            Player.RunFrames(30);
            Assert.Equal(0.5f, position("slide1"), 3);

            for (int i = 2; i <= 4; i++)
            {
                // A 600 px leftward drag moves to the next slide.
                Game.Drag(new Vector2(900, 900), new Vector2(300, 900));
                if (i == 2)
                {
                    // The icon turns on from where it stands.
                    RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(icon.eulerAngles.z, 90)) > 1);
                    Assert.InRange(icon.eulerAngles.z, 90, 359);
                }
                Player.RunFrames(30);
                Assert.Equal(0f, position("slide" + (i - 1)), 3);
                Assert.Equal(0.5f, position("slide" + i), 3);
            }
            var dots = Game.Find("slideIndicator").GetComponentsInChildren<UnityEngine.UI.Image>();
            // dots[3] belongs to the fourth and last slide, where skip is hidden and done leads
            // on.
            Assert.Equal("dotActive", dots[3].sprite.name);
            Assert.False(Shown("skip"));

            Game.Click("done");
            Player.RunFrames(1);
            Assert.Equal(1, PlayerPrefs.GetInt(MAppConstants.COMPLETED_ONBOARDING));
            Assert.Equal(1, PlayerPrefs.GetInt(MAppConstants.COMPLETED_ONBOARDING_NEWVERSION));
            Assert.Equal(1, PlayerPrefs.GetInt(MAppConstants.CAMERA_FIRSTRUN));
            Assert.Equal(MAppConstants.SCENE_CAMERA, Player.sceneName);
        }

        [Fact]
        public void SwipeDetectorReadsTheDirectionAndRefusesShortDrags()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            var swipes = new List<(string, float)>();
            Game.Find("swipes").GetComponent<SwipeDetector>().onSwipeEnd.AddListener((dir, dist, time) => swipes.Add((dir, dist)));

            // Horizontal drags report 600 px and vertical ones 1000 px; the 200 px drag is refused
            // as NONE with distance 0.
            Game.Drag(new Vector2(800, 900), new Vector2(200, 900));
            Game.Drag(new Vector2(200, 900), new Vector2(800, 900));
            Game.Drag(new Vector2(500, 500), new Vector2(500, 1500));
            Game.Drag(new Vector2(500, 1500), new Vector2(500, 500));
            Game.Drag(new Vector2(500, 900), new Vector2(700, 900));

            Assert.Equal(new[] {
                (SwipeDetectorDirection.LEFT, 600f), (SwipeDetectorDirection.RIGHT, 600f),
                (SwipeDetectorDirection.UP, 1000f), (SwipeDetectorDirection.DOWN, 1000f),
                (SwipeDetectorDirection.NONE, 0f) }, swipes);
        }
    }
}
