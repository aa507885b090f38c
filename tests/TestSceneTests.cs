/*
 * Exercises the widgets of the test scene after a normal start up to onboarding: the tabs switch
 * both the visible view and the tab sprites, a toggle swaps its sprite and state, and an on-screen
 * label reports frame time. Sprite returns the name of an object's image sprite, or null when the
 * image has none.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class TestSceneTests
    {
        static void OpenTestScene()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            Player.LoadScene("test");
            // One frame lets the loaded scene start before anything is checked.
            Player.RunFrames(1);
        }

        static string Sprite(string name) { return Game.Find(name).GetComponent<Image>().sprite?.name; }

        [Fact]
        public void TabsSwitchTheirViewsAndSprites()
        {
            OpenTestScene();
            Assert.True(Shown("view1"));
            Assert.False(Shown("view2"));
            // Tab one starts selected with its view shown, and clicking tab three moves both the
            // view and the selected sprite.
            Assert.Equal("tabSelected", Sprite("tab1"));
            Game.Click("tab3");
            Assert.False(Shown("view1"));
            Assert.True(Shown("view3"));
            Assert.Equal("tabUnselected", Sprite("tab1"));
            Assert.Equal("tabSelected", Sprite("tab3"));
        }

        [Fact]
        public void ToggleSwapsItsSprite()
        {
            OpenTestScene();
            Game.Click("toggle");
            Assert.Equal("toggled", Sprite("toggle"));
            Assert.True(Game.Find("toggle").GetComponent<ToggleButton>().toggled);
            Game.Click("toggle");
            Assert.Equal("untoggled", Sprite("toggle"));
        }

        [Fact]
        public void FpsLabelShowsMillisecondsAndFrames()
        {
            OpenTestScene();
            Player.RunFrames(120);
            // After 120 frames the label reads 1000 / 60 = 16.7 ms per frame, which holds because
            // the harness steps at 60 frames a second.
            Assert.Contains("16.7 ms (60 fps)", Player.guiLabels);
        }
    }
}
