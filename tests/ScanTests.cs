using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Host;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class ScanTests : IDisposable
    {
        readonly OcrService.OcrServer ocr;
        readonly string receipt = Path.Combine(AppContext.BaseDirectory, "data", "receipt.png");

        static int FreePort()
        {
            // Port 0 lets the OS choose a free port, which is released for the OCR server to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own OCR server and address,
        /// disposed after the test.
        /// </summary>
        public ScanTests()
        {
            int port = FreePort();
            ocr = new OcrService.OcrServer(port);
            Scenes.ocrAddress = "http://127.0.0.1:" + port;
        }

        public void Dispose() { ocr.Dispose(); }

        static void Scan(string picture)
        {
            Player.cameraPicture = picture;
            Player.LoadScene(MAppConstants.SCENE_SCAN);
            Player.RunFrames(2);
            Game.Click("shutter");
            // 20 frames let the capture finish before it is accepted.
            Player.RunFrames(20);
            Game.Click("accept");
            Player.RunFrames(1);
            // This headline shows as soon as the photo is accepted, while the result is pending.
            Assert.Equal("Scanner din kvittering", TextOf("resultHeadline"));
        }

        void Scanned()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            Scan(receipt);
            RunUntil(() => TextOf("resultHeadline") == "Tillykke!");
        }

        static string ErrorShown()
        {
            RunUntil(() => Game.Find("errorScreen").GetComponent<Panel>().animatablePosition == 0.5f);
            return TextOf("scanErrorHeadline") + " " + TextOf("scanErrorBody");
        }

        [Fact]
        public void NewReceiptGivesASpinAndTheSuccessButtonOpensTheWheel()
        {
            Scanned();
            Assert.True(Shown("goToSpin"));
            Assert.Equal(1, User.spins);
            Assert.Equal(1, ServerCount("spins"));

            Game.Click("goToSpin");
            Player.RunFrames(1);
            Assert.Equal(MAppConstants.SCENE_SPIN, Player.sceneName);

            // No picture gives a receipt that can't be recognised.
            Scan(null);
            Assert.StartsWith("Ups! Vi kan ikke genkende din kvittering.", ErrorShown());

            // With the OCR server gone, the scan fails with the connection error instead.
            ocr.Dispose();
            Scan(receipt);
            Assert.StartsWith("Øv! Vi kan desværre ikke få forbindelse.", ErrorShown());
            Game.Click("cancel");
            Player.RunFrames(1);
            Assert.Equal(MAppConstants.SCENE_CAMERA, Player.sceneName);
        }

        [Fact]
        public void ASecondPhotoOfTheSameReceiptShowsTheScanLineAndIsRefused()
        {
            Scanned();
            // Retaking reuses the same picture, so the OCR sees the same receipt again.
            Game.Click("retake");
            Game.Click("shutter");
            Player.RunFrames(20);
            Game.Click("accept");
            Player.RunFrames(1);
            Assert.True(Shown("scanLine"));
            Assert.Equal("Hov! Denne kvittering er allerede scannet", ErrorShown());
            // The refused scan adds no spin.
            Assert.Equal(1, ServerCount("spins"));
        }
    }
}
