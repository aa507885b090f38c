using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class QuizTests
    {
        static void OpenQuiz()
        {
            // Already onboarded, so startup leads to the waiting quiz, which is cleared once
            // shown.
            NewPhone(onboarded: true);
            ReachScene(MAppConstants.SCENE_QUIZ);
            Player.RunFrames(1);
            Assert.Null(MApp.instance.waitingQuiz);
            Assert.Equal("Hvor mange dage har en uge?", TextOf("quizTitle"));
            // Rows are numbered from 1, and the right answer is row 2, "Syv".
            Assert.Equal(new[] { "Fem", "Syv", "Ti" }, Game.Named("answerText").Select(t => t.GetComponent<Text>().text));
            // Done stays hidden until an answer is picked.
            Assert.False(Shown("done"));
        }

        /// <summary>
        /// A checkbox without a sprite gives null.
        /// </summary>
        static string[] Checks() { return Game.Named("checkbox").Select(c => c.GetComponent<Image>().sprite?.name).ToArray(); }

        static void Answer(int row)
        {
            Game.Click("quizAnswer", row);
            Game.Click("done");
            RunUntil(() => Shown("messagePopup"));
            Player.RunFrames(1);
        }

        [Fact]
        public void RightAnswerGivesASpinAndOpensTheWheel()
        {
            OpenQuiz();
            Answer(2);
            Assert.Equal("Tillykke!", TextOf("popupHeadline"));
            Assert.Equal(1, User.spins);
            // The spin is counted both locally and on the server.
            Assert.Equal(1, ServerCount("spins"));
            Game.Click("ok");
            Player.RunFrames(1);
            Assert.Equal(MAppConstants.SCENE_SPIN, Player.sceneName);
        }

        [Fact]
        public void OneRowAtATimeAndAWrongAnswerOpensTheCamera()
        {
            OpenQuiz();
            Game.Click("quizAnswer", 1);
            // Picking a row clears the one checked before.
            Assert.Equal(new[] { "checked", "unchecked", "unchecked" }, Checks());
            Assert.True(Shown("done"));
            Game.Click("quizAnswer", 3);
            Assert.Equal(new[] { "unchecked", "unchecked", "checked" }, Checks());

            Answer(1);
            Assert.Equal("Desværre", TextOf("popupHeadline"));
            Assert.Equal(0, ServerCount("spins"));
            Assert.Equal("Okay", TextOf("okText"));
            Game.Click("ok");
            Player.RunFrames(1);
            Assert.Equal(MAppConstants.SCENE_CAMERA, Player.sceneName);
        }
    }
}
