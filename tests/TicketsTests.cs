/*
 * Tests the golden-ticket raffles. OpenTickets edits the server data with OnlyPartner for the
 * ticket type, then for each wanted ticket scans a receipt and claims the pending spin through
 * cloud calls. It then refreshes the user and opens the tickets scene. The tests cover joining
 * through the contact form with its field checks, refusal when tickets are short, and a donation.
 * Results are checked against the raffle's used tickets and the user's counts, both local and on
 * the server.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class TicketsTests
    {
        /// <summary>A player holding this many golden tickets, on the tickets scene.</summary>
        static void OpenTickets(int tickets)
        {
            NewPhone(d => OnlyPartner(d, "ticket"));
            ReachScene(MAppConstants.SCENE_ONBOARDING);
            for (int i = 0; i < tickets; i++)
            {
                // Each receipt gets its own key, suffixed with the loop index.
                Call<object>("ScanResult", ("key", "kvittering" + i), ("result", "tekst"), ("isAndroid", false));
                // The spin that GetPendingSpin returns is claimed at once, with empty user input.
                Call<object>("ClaimPrize", ("id", Call<ParseObject>("GetPendingSpin").ObjectId), ("userinput", ""));
            }
            // The fetch refreshes the cached user, so the scene reads the ticket count the claims
            // left on the server.
            Parse.ParseUser.CurrentUser.FetchAsync().Wait();
            Player.LoadScene(MAppConstants.SCENE_TICKETS);
            RunUntil(() => Shown("raffleCell"));
            // Two frames after the first raffle cell appears let the rest of the scene fill in.
            Player.RunFrames(2);
        }

        static void PopupOk()
        {
            // The popup gets a frame to open before ok is clicked, and another afterwards to
            // react.
            Player.RunFrames(1);
            Game.Click("ok");
            Player.RunFrames(1);
        }

        /// <summary>
        /// The index is counted from 1: Cell(label, 1) is the first object with that name.
        /// </summary>
        static string Cell(string label, int index) { return Game.Named(label).ElementAt(index - 1).GetComponent<Text>().text; }

        static long TicketsUsed(string raffle)
        {
            // Exactly one raffle must have the id, or Single throws. ticketsUsed is read as a
            // long.
            return (long)Call<List<object>>("GetRaffles").Cast<Dictionary<string, object>>().Single(r => (string)r["id"] == raffle)["ticketsUsed"];
        }

        [Fact]
        public void DrawIsJoinedThroughTheContactForm()
        {
            OpenTickets(3);
            Assert.Equal("3 x", TextOf("ticketCount"));
            Assert.Equal("Vind en rejse", Cell("raffleHeadline", 1));
            Assert.StartsWith("Slutter om ", Cell("raffleDescription", 1));
            Assert.Equal("Deltag", Cell("joinText", 1));
            Assert.NotNull(Game.Find("raffleImage").GetComponent<Image>().sprite);
            Assert.False(Shown("message"));

            Game.Click("raffleReadMore");
            Player.RunFrames(1);
            Assert.Contains("Deltag i lodtrækningen om en rejse for to.", TextOf("raffleModalText"));
            Game.Click("closeRaffleModal");
            Player.RunSeconds(1.1f);
            Assert.False(Shown("raffleModal"));
            Assert.Equal("Doner dine Golden Tickets til velgørenhed.", Cell("raffleDescription", 2));

            Game.Click("join", 1);
            // The first raffle asks for 2 tickets, which the player's 3 cover.
            Assert.Equal("Vil du indløse 2 Golden ticket til et lod i denne lodtrækning?", TextOf("popupBody"));
            PopupOk();
            Assert.Equal("Fornavn Efternavn", TextOf("input1Placeholder"));
            Game.Click("ok");
            // With every field empty, three errors are listed, each ending in a newline, and the
            // first input takes the error sprite.
            Assert.Equal("Indtast venligst dit navn\nIndtast venligst dit telefonnummer\nIndtast venligst din email\n", TextOf("popupError"));
            Assert.Equal("inputError", Game.Find("input1").GetComponent<Image>().sprite.name);

            Game.Type("input1", "Jens Hansen");
            Game.Type("input2", "12ab");
            Game.Type("input3", "jens@example");
            Game.Click("ok");
            Assert.Equal("Indtast venligst kun tal\nIndtast venligst en gyldig email adresse\n", TextOf("popupError"));
            // Once the name is filled, its input goes back to the normal sprite, while only the
            // phone and email messages remain.
            Assert.Equal("inputNormal", Game.Find("input1").GetComponent<Image>().sprite.name);

            Game.Type("input2", "12345678");
            Game.Type("input3", "jens@example.dk");
            Game.Click("ok");
            RunUntil(() => Shown("joined"));
            Assert.Equal("Du deltager med 1 Golden Ticket!", TextOf("joined"));
            // Joining used 2 tickets, which leaves 1 both locally and on the server, and the phone
            // number is stored in PlayerPrefs.
            Assert.Equal(2, TicketsUsed("rejse"));
            Assert.Equal(1, User.tickets);
            Assert.Equal(1, ServerCount("tickets"));
            Assert.Equal("12345678", PlayerPrefs.GetString("raffle phone"));
        }

        [Fact]
        public void TooFewTicketsAreRefusedAndADonationIsGivenAtOnce()
        {
            // One ticket is below the first raffle's price, so joining shows a refusal instead of
            // the form.
            OpenTickets(1);
            Game.Click("join", 1);
            Player.RunFrames(1);
            Assert.Equal("Desværre", TextOf("popupHeadline"));
            Assert.Equal("Du skal bruge 2 Golden tickets for at deltage i denne konkurrence.", TextOf("popupBody"));
            PopupOk();
            // The refusal popup is gone 0.6 seconds after ok.
            Player.RunSeconds(0.6f);
            Assert.False(Shown("messagePopup"));

            // The second raffle is a donation, which takes the single ticket straight after the
            // confirmation, with no form.
            Game.Click("join", 2);
            Assert.Equal("Vil du donére 1 Golden Tickets?", TextOf("popupBody"));
            PopupOk();
            RunUntil(() => Shown("joined"));
            Assert.Equal("Du har donoret 1 Golden Ticket!", TextOf("joined"));
            Assert.Equal(1, TicketsUsed("donation"));
            Assert.Equal(0, ServerCount("tickets"));
        }
    }
}
