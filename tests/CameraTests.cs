using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class CameraTests
    {
        static void OpenCamera(Action<System.Text.Json.Nodes.JsonNode> data = null)
        {
            NewPhone(data);
            // Waits for the status to load and for startup to leave the main scene (or for the
            // campaign to be over), so the camera scene is loaded with the status in place and is
            // not replaced by startup's own scene change.
            RunUntil(() => MApp.instance.GetStatus() != null && (MApp.instance.GetStatus().over || Player.sceneName != MAppConstants.SCENE_MAIN));
            Player.LoadScene(MAppConstants.SCENE_CAMERA);
            Player.RunFrames(2);
        }

        [Fact]
        public void LegalAcceptedThenIntroLeadsToScan()
        {
            OpenCamera();
            Assert.True(OnScreen("introScreen"));
            Game.Click("showLegal");
            Player.RunFrames(30);
            Assert.True(OnScreen("introLegal"));
            // Accept stays unclickable until the legal text has been scrolled to the end; until
            // then its buttons sit at alpha 0.
            Assert.Throws<InvalidOperationException>(() => Game.Click("accept"));
            Assert.Equal(0f, Game.Find("legalButtons").GetComponent<CanvasGroup>().alpha);

            // A 2000 px upward drag scrolls the legal text to its end, which fades the buttons in
            // fully.
            Game.Drag(new Vector2(500, 500), new Vector2(500, 2500), 10, "legalScroll");
            Assert.Equal(1f, Game.Find("legalButtons").GetComponent<CanvasGroup>().alpha);
            Game.Click("reject");
            Player.RunFrames(30);
            Assert.True(OnScreen("introScreen"));
            // Rejecting only returns to the intro; the terms flag stays unset.
            Assert.Equal(0, PlayerPrefs.GetInt(MAppConstants.TERMS_ACCEPTED));

            Game.Click("showLegal");
            Player.RunFrames(30);
            Game.Click("accept");
            Player.RunFrames(30);
            Assert.True(OnScreen("introScreen2"));
            Game.Click("completeIntro");
            Player.RunFrames(1);
            Assert.Equal(MAppConstants.SCENE_SCAN, Player.sceneName);
        }

        [Fact]
        public void CampaignOverOpensOnItsPanel()
        {
            // The campaign-over panel takes its body from the status data, while the headline
            // stays the fixed one asserted below.
            OpenCamera(d => { d["status"]["isCampaignOver"] = true; d["status"]["body"] = "Tak for i år"; });
            Assert.True(OnScreen("campaignOverScreen"));
            Assert.False(OnScreen("introScreen"));
            Assert.Equal("Scan, spin og vind", TextOf("overHeadline"));
            Assert.Equal("Tak for i år", TextOf("overBody"));
        }

        [Fact]
        public void TermsContinueAcceptsAndTheIntroLegalIsThenSkipped()
        {
            OpenCamera();
            Game.Click("startCamera");
            Player.RunFrames(2);
            Assert.Equal(MAppConstants.SCENE_TERMS, Player.sceneName);
            Assert.StartsWith("Betingelser for konkurrencen.", TextOf("termsText"));
            Game.Click("continue");
            Player.RunFrames(1);
            Assert.Equal(1, PlayerPrefs.GetInt(MAppConstants.TERMS_ACCEPTED));
            Assert.Equal(MAppConstants.SCENE_SCAN, Player.sceneName);

            // Once the terms are accepted, the legal step is skipped and showLegal goes straight
            // to the second intro screen.
            Player.LoadScene(MAppConstants.SCENE_CAMERA);
            Player.RunFrames(2);
            Game.Click("showLegal");
            Player.RunFrames(30);
            Assert.True(OnScreen("introScreen2"));
        }

        [Fact]
        public void InfoShowsTheTermsTheUserIdAndHowItWorks()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            Player.LoadScene(MAppConstants.SCENE_INFO);
            Player.RunFrames(2);
            Assert.Equal("User id: \n" + Parse.ParseUser.CurrentUser.ObjectId, TextOf("userId"));
            Game.Click("terms");
            Assert.True(OnScreen("termsPanel"));
            Game.Click("closeTerms");
            Assert.False(OnScreen("termsPanel"));
            Game.Click("howItWorks");
            Player.RunFrames(1);
            Assert.Equal(MAppConstants.SCENE_ONBOARDING, Player.sceneName);
        }

        [Fact]
        public void FrontPageBuildsTitlePagesThatAutoscrollAndPartnersThatOpenTheModal()
        {
            OpenCamera();
            Assert.Equal(new[] { "Scan og spin", "Deltag i lodtrækningen" }, Game.Named("bigTitle").Select(o => o.GetComponent<Text>().text));
            Assert.All(Game.Named("titleImage"), i => Assert.NotNull(i.GetComponent<Image>().sprite));
            var pager = Game.Find("titlePages").GetComponent<ScrollRect>();
            var dots = Game.Find("pageIndicator").GetComponentsInChildren<Image>();

            // Autoscroll advances one page within 5.5 s and wraps from the last page back to the
            // first, moving the active dot with it.
            Player.RunSeconds(5.5f);
            Assert.Equal(1f, pager.horizontalNormalizedPosition, 3);
            Assert.Equal("dotActive", dots[1].sprite.name);
            Player.RunSeconds(5.5f);
            Assert.Equal(0f, pager.horizontalNormalizedPosition, 3);
            Assert.Equal("dotActive", dots[0].sprite.name);

            // This partner has a link, so readMore opens it; partner 3 has none, so its readMore
            // is hidden.
            Game.Click("partnerLogo", 2);
            // 0.6 s covers the modal's open and close animation.
            Player.RunSeconds(0.6f);
            Assert.Equal("Linkshoppen", TextOf("partnerTitle"));
            Assert.StartsWith("Indtil om ", TextOf("partnerExpiration"));
            Assert.Equal("Rabat online.", TextOf("partnerDescription"));
            Game.Click("readMore");
            Assert.Equal("https://partner.example/link", Player.openedUrls.Last());
            Game.Click("closeModal");
            Player.RunSeconds(0.6f);
            Assert.False(Shown("partnerModal"));

            Game.Click("partnerLogo", 3);
            Player.RunFrames(1);
            Assert.False(Shown("readMore"));
        }

        [Fact]
        public void PagerSnapsToTheNearestPageAndAFlickCarriesOn()
        {
            OpenCamera();
            var pager = Game.Find("titlePages").GetComponent<ScrollRect>();
            // A slow 400 px drag over 40 frames falls short of a page change and snaps back; the
            // same drag over 4 frames is a flick and carries on to the next page.
            Game.Drag(new Vector2(800, 1000), new Vector2(400, 1000), 40, "titlePages");
            Player.RunSeconds(0.5f);
            Assert.Equal(0f, pager.horizontalNormalizedPosition, 3);

            Game.Drag(new Vector2(800, 1000), new Vector2(400, 1000), 4, "titlePages");
            Player.RunSeconds(0.5f);
            Assert.Equal(1f, pager.horizontalNormalizedPosition, 3);
            // A drag stops the autoscroll; otherwise 9 s would have wrapped the pager back to page
            // 0.
            Player.RunSeconds(9f);
            Assert.Equal(1f, pager.horizontalNormalizedPosition, 3);

            // A rightward flick from the last page returns to the first and updates the dots.
            Game.Drag(new Vector2(0, 1000), new Vector2(1000, 1000), 3, "titlePages");
            Player.RunSeconds(0.5f);
            Assert.Equal(0f, pager.horizontalNormalizedPosition, 3);
            Assert.Equal("dotActive", Game.Find("pageIndicator").GetComponentsInChildren<Image>()[0].sprite.name);
        }

        [Fact]
        public void OnePageStaysPutWhenDraggedAndAutoscrolled()
        {
            // With only one page, neither the autoscroll nor a flick may move the content.
            OpenCamera(d => d["status"]["frontpage"].AsArray().RemoveAt(1));
            Player.RunSeconds(5.5f);
            Game.Drag(new Vector2(800, 1000), new Vector2(400, 1000), 4, "titlePages");
            Player.RunSeconds(0.5f);
            Assert.Equal(0f, Game.Find("titlePagesContent").GetComponent<RectTransform>().anchoredPosition.x);
        }
    }
}
