/*
 * Drives the spin scene through the Play harness. Each wheel test starts a fresh phone and reaches
 * onboarding. It can register a receipt through the ScanResult cloud call so that a spin is held,
 * then loads the spin scene and waits for the wheel. Circle feeds mouse positions around the wheel
 * centre one frame at a time, so the drag speed is set in degrees per frame. The tests check the
 * wheel's colouring, where it lands against the pending prize and which drags must not spin. A
 * last test checks when JobQueue runs jobs that are added while it is running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
            // The wheel plus either the instructions (a spin is held) or the no-spin notice (none)
            // ends the wait, so the helper serves both setups.
            RunUntil(() => Shown("wheel") && (Shown("spinInstructions") || Shown("noSpin")));
            // Callers start dragging only after 2.5 more seconds of play on the shown wheel.
            Player.RunSeconds(2.5f);
        }

        /// <summary>Drags clockwise round the wheel's centre, the given degrees a frame.</summary>
        static void Circle(float degreesPerFrame, int frames)
        {
            // The spin object's world position is projected to screen pixels, the space SetMouse
            // works in.
            var centre = Camera.main.WorldToScreenPoint(Game.Find("spinObject").transform.position);
            // The loop makes frames + 2 passes. Passes 0 to frames hold the button, and the last
            // pass moves once more with it released, which ends the drag. For example, frames 30
            // gives 31 pressed positions, then one release.
            for (int i = 0; i <= frames + 1; i++)
            {
                // The drag starts straight above the centre (90 degrees) and subtracts per frame,
                // so a positive step drags clockwise on screen. Circle(20, 30) sweeps 600 degrees.
                float a = (90 - i * degreesPerFrame) * Mathf.Deg2Rad;
                Player.SetMouse(centre.x + 300 * Mathf.Cos(a), centre.y + 300 * Mathf.Sin(a), i <= frames);
                Player.Frame();
            }
        }

        /// <summary>
        /// Returns the logo's direction in degrees, from -180 to 180, taken from its anchored
        /// position with 0 on the positive x axis.
        /// </summary>
        static float Angle(Transform logo)
        {
            var p = logo.GetComponent<RectTransform>().anchoredPosition;
            return Mathf.Atan2(p.y, p.x) * Mathf.Rad2Deg;
        }

        [Fact]
        public void FastDragLandsOnTheWonPartnersFieldAndOpensTheWin()
        {
            OpenWheel(true);
            var prize = MApp.instance.pendingPrize;
            Assert.NotNull(prize);
            var renderer = Game.Find("wheelRenderer").GetComponent<WheelRenderer>();
            // ReloadLogos runs on a worker task and must finish within five seconds. The extra
            // frame lets the renderer's children appear before they are listed.
            Assert.True(Task.Run(renderer.ReloadLogos).Wait(5000));
            Player.RunFrames(1);
            var logos = renderer.transform.Cast<Transform>().ToList();
            Assert.Equal(4, logos.Count);
            // Each triangle wholly inside a logo's slice has that logo's colour, light and dark in turn.
            float step = 360f / renderer.triangles;
            for (int i = 0; i < renderer.triangles; i++)
            {
                // Triangle i is centred at (i + 0.5) * step. It matches a logo when that centre
                // lies within half a slice minus half a triangle of the logo. With 4 logos and
                // 5-degree triangles, that is 45 - 2.5 = 42.5 degrees. Triangles that straddle a
                // slice edge get -1 and are skipped. Colour i * 3 is the triangle's first vertex.
                int k = logos.FindIndex(l => Mathf.Abs(Mathf.DeltaAngle(Angle(l), (i + 0.5f) * step)) <= 180f / logos.Count - step / 2);
                if (k >= 0) Assert.Equal(k % 2 == 0 ? renderer.lightColor : renderer.darkColor, renderer.vertices.colors[i * 3]);
            }

            // A drag of 20 degrees a frame counts as a fast drag, and goodLuck must show as soon
            // as it is released.
            Circle(20, 30);
            Assert.True(Shown("goodLuck"));
            RunUntil(() => Shown("confetti"));

            var partners = MApp.instance.GetStatus().partners;
            float slice = 360f / partners.Count;
            // The target is the middle of the prize partner's slice. For example, an 18-degree
            // slice at index 3 gives 3 * 18 + 9 = 63 degrees.
            float field = slice * partners.FindIndex(p => p.id == prize.partner.id) + slice / 2;
            // DeltaAngle compares across the wrap, so 359 and 1 count as 2 degrees apart.
            float angle = Game.Find("spinObject").transform.localEulerAngles.y;
            // Within the wheel's landing tolerance, half of an 18 degree field.
            Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(angle, field)), 0, 9);

            Player.RunSeconds(3.6f);
            Assert.Equal(MAppConstants.SCENE_WIN, Player.sceneName);
            // The win scene receives the same prize object that was pending before the spin.
            Assert.Same(prize, MApp.instance.pendingPrize);
        }

        [Fact]
        public void SlowDragFailsAndNoSpinLeavesTheWheelIdle()
        {
            OpenWheel(true);
            // At 2 degrees a frame nothing starts: the instructions stay and no scene change
            // follows.
            Circle(2, 30);
            Player.RunSeconds(1);
            Assert.True(Shown("spinInstructions"));
            Assert.False(Shown("goodLuck"));
            Assert.Equal(MAppConstants.SCENE_SPIN, Player.sceneName);

            // A click off the wheel is no drag; a short slow drag across 0/360 degrees is no spin.
            var interaction = Game.Find("spinObject").GetComponent<WheelInteractionControl>();
            int fails = 0;
            // The listener counts every onSpinFail, so the click below can be checked for raising
            // none.
            interaction.onSpinFail.AddListener(() => fails++);
            Player.SetMouse(100, 100, true);
            Player.Frame();
            Player.SetMouse(100, 100, false);
            Player.Frame();
            Assert.Equal(0, fails);
            // Stopping the wheel and resetting its rotation gives the next one-frame drag a known
            // start.
            interaction.rotationSpeed = 0;
            interaction.transform.localRotation = Quaternion.identity;
            Circle(-2, 1);
            Assert.False(Shown("goodLuck"));

            // A second setup without a scan leaves no pending prize. The wheel is inactive, so
            // even the fast drag shows nothing.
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
            // The outer job schedules the inner one while executeJobs is running. The inner job
            // must wait for the next call, as the two checks after each call show.
            queue.scheduleJob(i => { ran.Add(1); queue.scheduleJob(j => ran.Add(2)); });
            queue.executeJobs();
            Assert.Equal(new[] { 1 }, ran);
            queue.executeJobs();
            Assert.Equal(new[] { 1, 2 }, ran);
        }
    }
}
