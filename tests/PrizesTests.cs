using System.Linq;
using Host;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class PrizesTests
    {
        const string expired = "2020-01-01T00:00:00";

        static string WinPrize(string voucherType)
        {
            // With only this partner active, the scan's prize is always from this partner; the
            // third partner's end date is in the past, so its prize counts as expired.
            Data(d => { OnlyPartner(d, voucherType); d["status"]["partners"][2]["endDate"] = expired; });
            Call<object>("ScanResult", ("key", voucherType), ("result", "tekst"), ("isAndroid", false));
            var prize = Call<ParseObject>("GetPendingSpin");
            // Claiming with empty user input moves the prize from pending into the prize list.
            Call<object>("ClaimPrize", ("id", prize.ObjectId), ("userinput", ""));
            return prize.ObjectId;
        }

        static void OpenPrizes()
        {
            Player.LoadScene(MAppConstants.SCENE_PRIZES);
            // && binds tighter than ||: wait for the header, or for a noPrizes text that is no
            // longer the "Henter" loading text.
            RunUntil(() => Shown("tableHeader") || Shown("noPrizes") && TextOf("noPrizes").Length > 0 && !TextOf("noPrizes").StartsWith("Henter"));
            // One more frame lets the list finish building.
            Player.RunFrames(1);
        }

        static string[] List()
        {
            // Reads the first Text of every row, so group headers and prize cells appear in list
            // order.
            return Game.Find("prizesList").transform.Cast<Transform>()
                .Select(t => t.GetComponentInChildren<Text>().text).ToArray();
        }

        static void OpenCell(string partner)
        {
            // Invokes the cell's button directly, picking the first cell with this title.
            Game.Named("prizeCell").First(c => c.GetComponent<PrizeCell>().title.text == partner).GetComponent<Button>().onClick.Invoke();
            Player.RunFrames(1);
        }

        [Fact]
        public void PrizesAreGroupedAndMarkingOneUsedMovesIt()
        {
            // The expired date is set at startup too, so the client's status agrees with the data
            // WinPrize writes.
            NewPhone(d => d["status"]["partners"][2]["endDate"] = expired);
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            WinPrize("code");
            var link = WinPrize("url");
            WinPrize("post");
            Call<object>("MarkPrizeUsed", ("prize", link), ("used", true));
            OpenPrizes();
            // Each group header comes before its prizes: active, then used, then expired.
            Assert.Equal(new[] { "Aktive", "Kodebutikken", "Brugte", "Linkshoppen", "Udløbede", "Postpakken" }, List());
            Assert.Equal("Gyldig til 30-06-2030", Game.Find("cellEndDate").GetComponent<Text>().text);
            Assert.NotNull(Game.Find("cellLogo").GetComponent<Image>().sprite);
            Assert.False(Shown("noPrizes"));

            OpenCell("Kodebutikken");
            Assert.Equal("Gavekort på 100 kr.\n\nKODE-1234", TextOf("modalTitle"));
            Assert.Equal("Brug koden ved kassen.", TextOf("modalText"));
            Game.Click("modalButton");
            Assert.Equal("KODE-1234", UniPasteBoard.GetClipBoardString());
            Assert.Equal("Kopieret!", TextOf("modalButtonTitle"));
            Assert.Equal("Flyt til brugte", TextOf("modalButton2Title"));
            Game.Click("modalButton2");
            RunUntil(() => !Shown("prizeModal"));
            Player.RunFrames(1);
            Assert.Equal(new[] { "Brugte", "Kodebutikken", "Linkshoppen", "Udløbede", "Postpakken" }, List());
            // Every prize except the expired post one is now used on the server.
            Assert.All(Call<System.Collections.Generic.List<object>>("GetPrizes").Cast<ParseObject>().Where(p => (string)p["voucherType"] != "post"), p => Assert.True((bool)p["used"]));

            OpenCell("Linkshoppen");
            Assert.Equal("Åben", TextOf("modalButtonTitle"));
            Game.Click("modalButton");
            Assert.Equal("https://partner.example/link/rabat", Player.openedUrls.Last());
            Assert.Equal("Flyt til aktive", TextOf("modalButton2Title"));
            Game.Click("modalButton2");
            RunUntil(() => !Shown("prizeModal"));
            Player.RunFrames(1);
            Assert.Equal(new[] { "Aktive", "Linkshoppen", "Brugte", "Kodebutikken", "Udløbede", "Postpakken" }, List());

            OpenCell("Postpakken");
            // An expired prize's button is disabled and says so.
            Assert.False(Game.Find("modalButton").GetComponent<Button>().interactable);
            Assert.Equal("Præmien er udløbet", TextOf("modalButtonTitle"));
        }

        [Fact]
        public void NoPrizesAndAFailureShowTheirTexts()
        {
            NewPhone();
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            OpenPrizes();
            Assert.StartsWith("Du har ingen præmier endnu", TextOf("noPrizes"));

            // Resetting the server while logged in removes the user, so loading the prizes fails
            // with "Object not found." and its error code.
            GameServer.Reset();
            OpenPrizes();
            Assert.StartsWith("Kunne ikke hente dine præmier.", TextOf("noPrizes"));
            Assert.Contains("(fejlkode: ", TextOf("noPrizes"));
            Assert.Contains("Object not found.", TextOf("noPrizes"));
        }
    }
}
