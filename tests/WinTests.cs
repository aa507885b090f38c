/*
 * Tests the win scene for each voucher type. Won edits the server data for that type and registers
 * one scan. It then gives the cached user the extra spin, sets the pending prize from the server
 * and loads the win scene. The tests claim code, postal and ticket prizes and check the server's
 * prize list and counters. They also check a claim the server refuses, and sharing plus the share
 * screen's buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Parse;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class WinTests
    {
        /// <summary>A player who has just won a prize of this voucher type on the wheel.</summary>
        static void Won(string voucherType)
        {
            NewPhone(d => OnlyPartner(d, voucherType));
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            Call<object>("ScanResult", ("key", "kvittering"), ("result", "tekst"), ("isAndroid", false));
            // The cached user's spin count rises by one to match the scan. Claiming later brings
            // it back to 0, as the first test checks.
            MApp.instance.server.currentUser().spins++;
            MApp.instance.pendingPrize = MApp.instance.server.getPendingSpin().Result;
            Player.LoadScene(MAppConstants.SCENE_WIN);
            Player.RunFrames(2);
        }

        /// <summary>
        /// Reads the server's prize list through the GetPrizes cloud call.
        /// </summary>
        static List<ParseObject> ServerPrizes() { return Call<List<object>>("GetPrizes").Cast<ParseObject>().ToList(); }

        [Fact]
        public void CodePrizeIsClaimedAndTheShareScreenFollows()
        {
            Won("code");
            Assert.Equal("Gavekort på 100 kr.", TextOf("prizeTitle"));
            Assert.Equal("Brug koden ved kassen.", TextOf("prizeText"));
            Assert.Equal("KODE-1234", TextOf("prizeCode"));

            // Claiming turns the spin into exactly one prize on the server. This leaves no spins,
            // locally or on the server, and shows a prize count of one.
            Game.Click("claim");
            RunUntil(() => OnScreen("shareScreen"));
            Assert.Equal("kode", (string)ServerPrizes().Single()["partner"]);
            Assert.Equal(1, ServerCount("prizes"));
            Assert.Equal(0, ServerCount("spins"));
            Assert.Equal(0, User.spins);
            Assert.Equal("1", TextOf("prizesCount"));
        }

        [Fact]
        public void AutoSubmittedCodePrizeWaitsForTheButton()
        {
            Won("code");
            // AutoSubmit stores the prize, but the share screen must wait for the claim button.
            // That click adds no second prize.
            Game.Find("codeScreen").GetComponent<WinCodeScreen>().AutoSubmit(Game.Find("winScene").GetComponent<RedeemCodePanel>());
            RunUntil(() => TextOf("prizesCount") == "1");
            Player.RunFrames(30);
            Assert.False(OnScreen("shareScreen"));
            Assert.True(Shown("claim"));

            Game.Click("claim");
            RunUntil(() => OnScreen("shareScreen"));
            Assert.Single(ServerPrizes());
        }

        [Fact]
        public void PostalPrizeNeedsEveryFieldAndSendsTheAddress()
        {
            Won("post");
            Game.Type("name", "Jens Hansen");
            Game.Type("street", "Vejen 1");
            Game.Type("zip", "2100");
            // With the city missing the claim does nothing: the button stays and the server holds
            // no prize.
            Game.Click("claimAddress");
            Player.RunFrames(10);
            Assert.True(Shown("claimAddress"));
            Assert.Empty(ServerPrizes());

            Game.Type("city", "København");
            Game.Click("claimAddress");
            RunUntil(() => OnScreen("shareScreen"));
            // The address is sent as one string: the name, a semicolon, then the street, a comma,
            // and the postcode and city.
            Assert.Equal("Jens Hansen; Vejen 1, 2100 København", (string)ServerPrizes().Single()["userinput"]);
        }

        [Fact]
        public void TicketPrizeIsClaimedAtOnce()
        {
            Won("ticket");
            // A ticket prize opens its screen and adds the ticket without any click.
            RunUntil(() => OnScreen("goldenTicketScreen"));
            Assert.Equal("Du har nu 1 Golden Ticket. Du kan bruge dine golden tickets til at vinde store præmier.", TextOf("goldenTicketText"));
            Assert.Equal(1, User.tickets);
            Assert.Equal("1", TextOf("ticketsCount"));

            // Switching the data to the code type lets a second scan give a code prize, shown on
            // the same panel as before.
            Data(d => OnlyPartner(d, "code"));
            Call<object>("ScanResult", ("key", "kvittering2"), ("result", "tekst"), ("isAndroid", false));
            Game.Find("winScene").GetComponent<RedeemCodePanel>().showPrizeScreen(MApp.instance.server.getPendingSpin().Result);
            Game.Click("claim");
            RunUntil(() => OnScreen("shareScreen"));
        }

        [Fact]
        public void RefusedClaimShowsTheServersMessageAndTheButtonAgain()
        {
            Won("url");
            Assert.Equal("https://partner.example/link/rabat", TextOf("prizeCode"));
            // Claiming through the cloud call first makes the button's claim a repeat. The
            // server's message is shown, and the button returns.
            Call<object>("ClaimPrize", ("id", MApp.instance.pendingPrize.objectId), ("userinput", ""));
            Game.Click("claim");
            RunUntil(() => Shown("errorPanel"));
            Assert.Equal("Præmien er allerede indløst", TextOf("errorBody"));
            Assert.True(Shown("claim"));
            Assert.False(OnScreen("shareScreen"));
        }

        [Fact]
        public void SharingGoesThroughFacebookAndTheButtonsOpenTheScenes()
        {
            Won("code");
            Game.Click("claim");
            RunUntil(() => OnScreen("shareScreen"));
            var log = new StringWriter();
            var error = Console.Error;
            // Console.Error is redirected to capture the share output, and finally restores it
            // even if the click throws.
            Console.SetError(log);
            try { Game.Click("share"); }
            finally { Console.SetError(error); }
            Assert.Contains("Shared", log.ToString());
            Assert.True(Facebook.Unity.FB.IsInitialized);

            // Each button is tried from a freshly loaded win scene with the share screen forced
            // active, so one click and one frame must reach its scene.
            foreach (var (button, scene) in new[] { ("toPrizes", MAppConstants.SCENE_PRIZES), ("toTickets", MAppConstants.SCENE_TICKETS), ("scanAgain", MAppConstants.SCENE_CAMERA) })
            {
                Player.LoadScene(MAppConstants.SCENE_WIN);
                Player.sceneObjects.Single(o => o.name == "shareScreen").SetActive(true);
                Game.Click(button);
                Player.RunFrames(1);
                Assert.Equal(scene, Player.sceneName);
            }
        }
    }
}
