using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the game as a new phone would and drives it through the host.</summary>
    public static class Play
    {
        public static readonly string stockData = Path.Combine(AppContext.BaseDirectory, "game.json");

        /// <summary>
        /// Clears the server, the login, the prefs and the host's camera and URL state so no test
        /// sees another's. The data and the onboarded flag are set before Game.Start so startup
        /// reads them.
        /// </summary>
        public static void NewPhone(Action<JsonNode> data = null, bool onboarded = false)
        {
            Parse.GameServer.Reset();
            Parse.ParseUser.LogOutAsync().Wait();
            PlayerPrefs.DeleteAll();
            Player.cameraPicture = null;
            Player.openedUrls.Clear();
            Parse.GameServer.DataPath = stockData;
            if (data != null) Data(data);
            if (onboarded) PlayerPrefs.SetInt(MAppConstants.COMPLETED_ONBOARDING_NEWVERSION, 1);
            Game.Start();
        }

        /// <summary>Replaces the game data file with the stock one as changed here.</summary>
        public static void Data(Action<JsonNode> change)
        {
            var node = JsonNode.Parse(File.ReadAllText(stockData));
            change(node);
            // Each call writes a fresh temp file, so the stock file is never changed.
            var path = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, node.ToJsonString());
            Parse.GameServer.DataPath = path;
        }

        /// <summary>Only the partner with this voucher type stays active.</summary>
        public static void OnlyPartner(JsonNode data, string voucherType)
        {
            // Partners whose voucherType is missing or different are set inactive.
            foreach (var p in data["status"]["partners"].AsArray()) p["active"] = (string)p["voucherType"] == voucherType;
        }

        /// <summary>Runs frames until done, for at most 30 s of wall-clock time.</summary>
        public static void RunUntil(Func<bool> done)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            // The condition is checked before every frame; the 1 ms sleep gives other threads time
            // between frames.
            while (!done() && DateTime.UtcNow < deadline)
            {
                Player.Frame();
                System.Threading.Thread.Sleep(1);
            }
            // Checks once more after the deadline so a condition met on the last frame still
            // passes. The message carries a dump of the screen.
            if (!done()) throw new TimeoutException("Not reached:\n" + Game.Screen());
        }

        public static void ReachScene(string scene) { RunUntil(() => Player.sceneName == scene); }

        public static string TextOf(string name) { return Game.Find(name).GetComponent<Text>().text; }

        public static bool Shown(string name) { return Game.Named(name).Any(); }

        /// <summary>
        /// A panel counts as on screen only when it is shown and sits at position 0.5, not merely
        /// present.
        /// </summary>
        public static bool OnScreen(string panel) { return Shown(panel) && Game.Find(panel).GetComponent<Panel>().animatablePosition == 0.5f; }

        public static ServerUser User { get { return MApp.instance.server.currentUser(); } }

        public static T Call<T>(string function, params (string, object)[] args)
        {
            // Blocks on the cloud call. Repeated argument names throw in ToDictionary.
            return Parse.ParseCloud.CallFunctionAsync<T>(function, args.ToDictionary(a => a.Item1, a => a.Item2)).Result;
        }

        public static long ServerCount(string field)
        {
            // Fetches the user first so the count comes from the server, not the local copy.
            var user = Parse.ParseUser.CurrentUser.FetchAsync().Result;
            return Convert.ToInt64(user[field]);
        }
    }
}
