/*
 * Covers start-up: sign-up on a new device, loading the campaign, and routing on restart to
 * onboarding, quiz or camera. It also covers Status failures and a finished campaign shown on the
 * wait screen, plus ServerResponse's value rules. NewPhone can take an edit of the stock server
 * data, which these tests use to break or change the Status reply before the app reads it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void NewDeviceSignsUpLoadsTheCampaignAndOpensOnboarding()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);

            // An object id on the Parse current user shows that the sign-up reached the server.
            Assert.NotNull(Parse.ParseUser.CurrentUser.ObjectId);
            Assert.Equal("Scan, spin og vind", MApp.instance.GetStatus().headline);
            Assert.All(MApp.instance.GetStatus().partners, p => Assert.NotNull(p.logo));
            Assert.All(MApp.instance.GetStatus().partners, p => Assert.NotNull(p.wheelIcon));

            // With onboarding marked done, a restart from the main scene must keep the same user
            // object and route to the waiting quiz instead.
            PlayerPrefs.SetInt(MAppConstants.COMPLETED_ONBOARDING_NEWVERSION, 1);
            var user = Parse.ParseUser.CurrentUser;
            Player.Restart(MAppConstants.SCENE_MAIN);
            ReachScene(MAppConstants.SCENE_QUIZ);
            Assert.Same(user, Parse.ParseUser.CurrentUser);
            Assert.Equal("Hvor mange dage har en uge?", MApp.instance.waitingQuiz.question);

            // Once quiz 1 is answered through the cloud call, the next restart routes past the
            // quiz to the camera.
            Call<object>("AnswerQuiz", ("quizid", 1), ("answerindex", 0));
            Player.Restart(MAppConstants.SCENE_MAIN);
            ReachScene(MAppConstants.SCENE_CAMERA);

            // The same device installed anew gets another password, so a username alone doesn't give it.
            var password = PlayerPrefs.GetString("password");
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            Assert.NotEqual(password, PlayerPrefs.GetString("password"));
        }

        [Fact]
        public void BrokenStatusShowsTheFailureAndRetryGoesOn()
        {
            // Status without a headline makes the app report the missing field on the wait screen.
            NewPhone(d => d["status"].AsObject().Remove("headline"), onboarded: false);
            // The wait ends when the title leaves its initial text, whatever replaces it.
            RunUntil(() => TextOf("waitTitle") != "Vent venligst");
            Assert.Equal("Kunne ikke kontakte serveren", TextOf("waitTitle"));
            Assert.Equal("Missing headline", TextOf("waitBody"));

            // With the stock data path restored, retry must hide its button at once and carry
            // start-up on to onboarding.
            Parse.GameServer.DataPath = stockData;
            Game.Click("retry");
            Assert.False(Shown("retry"));
            ReachScene(MAppConstants.SCENE_ONBOARDING);
        }

        [Fact]
        public void CampaignOverShowsItsHeadlineAndBody()
        {
            // A finished campaign shows the headline and body from Status.
            NewPhone(d => { d["status"]["isCampaignOver"] = true; d["status"]["headline"] = "Slut"; d["status"]["body"] = "Tak for i år"; });
            RunUntil(() => TextOf("waitTitle") == "Slut");
            Assert.Equal("Tak for i år", TextOf("waitBody"));
            // After 30 more frames the app is still on the main scene with no retry button, so a
            // finished campaign goes no further.
            Player.RunFrames(30);
            Assert.Equal(MAppConstants.SCENE_MAIN, Player.sceneName);
            Assert.False(Shown("retry"));
        }

        [Fact]
        public void ResponseRulesAndStatusListErrors()
        {
            // n is stored as a long, the type that both the type-mismatch check and the long read
            // below rely on.
            var response = new ServerResponse(new Dictionary<string, object> { { "n", 1L } });
            // The one-argument getValue throws when the key is missing or the type differs.
            // Passing false returns null for both cases instead.
            Assert.Equal("Missing x", Assert.Throws<ServerResponse.InvalidResponseException>(() => response.getValue<string>("x")).Message);
            Assert.Null(response.getValue<string>("x", false));
            Assert.Equal("Data type mismatch for n", Assert.Throws<ServerResponse.InvalidResponseException>(() => response.getValue<string>("n")).Message);
            Assert.Null(response.getValue<string>("n", false));
            Assert.Equal(1L, response.getValue<long>("n"));

            // The real Status reply is fetched and one partner entry is replaced with a string,
            // which ServerStatus must refuse with an error naming the partners value.
            var data = Parse.ParseCloud.CallFunctionAsync<Dictionary<string, object>>("Status", null).Result;
            data["partners"] = new List<object> { "not a partner" };
            var e = Assert.Throws<ServerResponse.InvalidResponseException>(() => new ServerStatus(new ServerResponse(data)));
            Assert.StartsWith("Invalid partners value", e.Message);
        }
    }
}
