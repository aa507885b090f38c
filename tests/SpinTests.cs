using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class SpinTests
    {
        /// <summary>A player with one spin, on the wheel once it has come in.</summary>
        static void OpenWheel(bool withSpin)
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            if (withSpin) Call<object>("ScanResult", ("key", "kvittering"), ("result", "tekst"), ("isAndroid", false));
            Player.LoadScene(MAppConstants.SCENE_SPIN);
            RunUntil(() => Shown("wheel") && (Shown("spinInstructions") || Shown("noSpin")));
            Player.RunSeconds(2.5f);
        }

        /// <summary>Drags clockwise round the wheel's centre, the given degrees a frame.</summary>
        static void Circle(float degreesPerFrame, int frames)
        {
            var centre = Camera.main.WorldToScreenPoint(Game.Find("spinObject").transform.position);
            for (int i = 0; i <= frames + 1; i++)
            {
                float a = (90 - i * degreesPerFrame) * Mathf.Deg2Rad;
                Player.SetMouse(centre.x + 300 * Mathf.Cos(a), centre.y + 300 * Mathf.Sin(a), i <= frames);
                Player.Frame();
            }
        }

        [Fact]
        public void FastDragLandsOnTheWonPartnersFieldAndOpensTheWin()
        {
            OpenWheel(true);
            var prize = MApp.instance.pendingPrize;
            Assert.NotNull(prize);
            Assert.Equal(4, Game.Find("wheelRenderer").transform.childCount);

            Circle(20, 30);
            Assert.True(Shown("goodLuck"));
            RunUntil(() => Shown("confetti"));

            var partners = MApp.instance.GetStatus().partners;
            float slice = 360f / partners.Count;
            float field = slice * partners.FindIndex(p => p.id == prize.partner.id) + slice / 2;
            float angle = Game.Find("spinObject").transform.localEulerAngles.y;
            Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(angle, field)), 0, slice / 2);

            Player.RunSeconds(3.6f);
            Assert.Equal(MAppConstants.SCENE_WIN, Player.sceneName);
            Assert.Same(prize, MApp.instance.pendingPrize);
        }

        [Fact]
        public void SlowDragFailsAndNoSpinLeavesTheWheelIdle()
        {
            OpenWheel(true);
            Circle(2, 30);
            Player.RunSeconds(1);
            Assert.True(Shown("spinInstructions"));
            Assert.False(Shown("goodLuck"));
            Assert.Equal(MAppConstants.SCENE_SPIN, Player.sceneName);

            OpenWheel(false);
            Assert.Null(MApp.instance.pendingPrize);
            Assert.True(Shown("noSpin"));
            Assert.True(Game.Find("spinObject").GetComponent<WheelInteractionControl>().isInactiveMode);
            Circle(20, 30);
            Player.RunSeconds(1);
            Assert.False(Shown("goodLuck"));
        }

        [Fact]
        public void JobsScheduledWhileTheQueueRunsWaitForTheNextCall()
        {
            var queue = new JobQueue();
            var ran = new List<int>();
            queue.scheduleJob(i => { ran.Add(1); queue.scheduleJob(j => ran.Add(2)); });
            queue.executeJobs();
            Assert.Equal(new[] { 1 }, ran);
            queue.executeJobs();
            Assert.Equal(new[] { 1, 2 }, ran);
        }
    }
}
