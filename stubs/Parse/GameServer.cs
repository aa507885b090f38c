// Stand-in for the game's Parse server: its cloud functions and users, kept in memory, with the campaign data read from game.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Parse
{
    public static class GameServer
    {
        public static string DataPath = Path.Combine(AppContext.BaseDirectory, "game.json");

        class Account
        {
            internal string password;
            internal string objectId;
            internal Dictionary<string, object> fields = new Dictionary<string, object>();
            internal List<ParseObject> prizes = new List<ParseObject>();
            internal ParseObject pending;
            internal Dictionary<string, long> ticketsUsed = new Dictionary<string, long>();
            internal HashSet<long> quizzesAnswered = new HashSet<long>();
        }

        static readonly object gate = new object();
        static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        static readonly HashSet<string> receipts = new HashSet<string>();
        static readonly System.Random random = new System.Random();

        public static void Reset()
        {
            lock (gate)
            {
                accounts.Clear();
                receipts.Clear();
            }
        }

        static string newId() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

        internal static ParseUser logIn(string username, string password)
        {
            lock (gate)
            {
                if (!accounts.TryGetValue(username ?? string.Empty, out var account) || account.password != password)
                {
                    throw new ParseException("Invalid username/password.");
                }
                var user = new ParseUser { Username = username, ObjectId = account.objectId };
                user.fields = new Dictionary<string, object>(account.fields);
                return user;
            }
        }

        internal static ParseUser signUp(ParseUser user)
        {
            lock (gate)
            {
                if (string.IsNullOrEmpty(user.Username) || accounts.ContainsKey(user.Username))
                {
                    throw new ParseException("Account already exists for this username.");
                }
                var account = new Account { password = user.Password, objectId = newId() };
                foreach (var f in user.fields) account.fields[f.Key] = Convert.ToInt64(f.Value);
                accounts[user.Username] = account;
                user.ObjectId = account.objectId;
                user.fields = new Dictionary<string, object>(account.fields);
                return user;
            }
        }

        internal static ParseUser fetch(ParseUser user)
        {
            lock (gate)
            {
                user.fields = new Dictionary<string, object>(accountOf(user).fields);
                return user;
            }
        }

        static Account accountOf(ParseUser user)
        {
            if (user == null || !accounts.TryGetValue(user.Username ?? string.Empty, out var account) || account.objectId != user.ObjectId)
            {
                throw new ParseException("Object not found.");
            }
            return account;
        }

        static Dictionary<string, object> data()
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(DataPath)))
            {
                return (Dictionary<string, object>)convert(doc.RootElement, null);
            }
        }

        static readonly string[] imageKeys = { "logo", "wheelIcon", "imagelink", "imageLink" };

        /// <summary>JSON as Parse hands it over: dictionaries, lists, long, double, bool and string.</summary>
        static object convert(JsonElement e, string key)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => convert(p.Value, p.Name));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(x => convert(x, null)).ToList();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out var l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.String:
                    var s = e.GetString();
                    if (imageKeys.Contains(key) && !s.Contains(":")) s = new Uri(Path.Combine(AppContext.BaseDirectory, s)).AbsoluteUri;
                    return s;
                default:
                    return null;
            }
        }

        static Dictionary<string, object> status(Dictionary<string, object> d) { return (Dictionary<string, object>)d["status"]; }

        static IEnumerable<Dictionary<string, object>> listOf(Dictionary<string, object> d, string key)
        {
            return d.TryGetValue(key, out var v) && v is List<object> l ? l.Cast<Dictionary<string, object>>() : Enumerable.Empty<Dictionary<string, object>>();
        }

        static void add(Account a, string field, long amount) { a.fields[field] = Convert.ToInt64(a.fields.TryGetValue(field, out var v) ? v : 0L) + amount; }
        static long get(Account a, string field) { return Convert.ToInt64(a.fields.TryGetValue(field, out var v) ? v : 0L); }

        internal static object call(string name, ParseUser user, IDictionary<string, object> p)
        {
            lock (gate)
            {
                var d = data();
                if (name == "Status") return status(d);
                var account = accountOf(user);
                switch (name)
                {
                    case "ScanResult": return scanResult(d, account, (string)p["key"]);
                    case "GetPendingSpin": return pendingSpin(d, account);
                    case "ClaimPrize": return claimPrize(account, (string)p["id"], (string)p["userinput"]);
                    case "GetPrizes": return account.prizes.Cast<object>().ToList();
                    case "MarkPrizeUsed":
                        var prize = account.prizes.FirstOrDefault(x => x.ObjectId == (string)p["prize"]);
                        if (prize == null) throw new ParseException("Prize not found");
                        prize["used"] = (bool)p["used"];
                        return new Dictionary<string, object> { { "success", true } };
                    case "GetRaffles": return raffles(d, account);
                    case "JoinRaffle": return joinRaffle(d, account, (string)p["raffleId"], p);
                    case "GetQuiz": return quiz(d, account);
                    case "AnswerQuiz": return answerQuiz(d, account, Convert.ToInt64(p["quizid"]), Convert.ToInt64(p["answerindex"]));
                    default: throw new ParseException("Invalid function: " + name);
                }
            }
        }

        static object scanResult(Dictionary<string, object> d, Account account, string key)
        {
            if ((bool)status(d)["isCampaignOver"]) return answer("false", "Kampagnen er slut");
            if (!receipts.Add(key)) return answer("false", "Denne kvittering er allerede scannet");
            add(account, "spins", 1);
            return answer("true", string.Empty);
        }

        static Dictionary<string, object> answer(string success, string message)
        {
            return new Dictionary<string, object> { { "success", success }, { "message", message } };
        }

        static object pendingSpin(Dictionary<string, object> d, Account account)
        {
            if (get(account, "spins") <= 0) return null;
            if (account.pending == null)
            {
                var partners = listOf(status(d), "partners").Where(x => (bool)x["active"]).ToList();
                if (partners.Count == 0) return null;
                var partner = partners[random.Next(partners.Count)];
                var prize = new ParseObject { ObjectId = newId() };
                prize["partner"] = partner["id"];
                prize["voucherType"] = partner["voucherType"];
                prize["voucher"] = partner.TryGetValue("voucher", out var v) ? v : string.Empty;
                prize["used"] = false;
                account.pending = prize;
            }
            return account.pending;
        }

        static object claimPrize(Account account, string id, string userinput)
        {
            var prize = account.pending;
            if (prize == null || prize.ObjectId != id) throw new ParseException("Præmien er allerede indløst");
            account.pending = null;
            prize["userinput"] = userinput;
            add(account, "spins", -1);
            if ((string)prize["voucherType"] == "ticket")
            {
                add(account, "tickets", 1);
            }
            else
            {
                add(account, "prizes", 1);
                account.prizes.Add(prize);
            }
            return new Dictionary<string, object> { { "goldenTicketCount", get(account, "tickets") } };
        }

        static object raffles(Dictionary<string, object> d, Account account)
        {
            return listOf(d, "raffles").Select(r =>
            {
                var copy = new Dictionary<string, object>(r);
                copy["ticketsUsed"] = account.ticketsUsed.TryGetValue((string)r["id"], out var used) ? used : 0L;
                return (object)copy;
            }).ToList();
        }

        static object joinRaffle(Dictionary<string, object> d, Account account, string raffleId, IDictionary<string, object> p)
        {
            var raffle = listOf(d, "raffles").FirstOrDefault(r => (string)r["id"] == raffleId);
            if (raffle == null) throw new ParseException("Raffle not found");
            var required = Convert.ToInt64(raffle["ticketsRequired"]);
            if (get(account, "tickets") < required) throw new ParseException("Not enough tickets");
            add(account, "tickets", -required);
            account.ticketsUsed[raffleId] = (account.ticketsUsed.TryGetValue(raffleId, out var used) ? used : 0L) + required;
            return new Dictionary<string, object> { { "success", true } };
        }

        static object quiz(Dictionary<string, object> d, Account account)
        {
            if (!d.TryGetValue("quiz", out var q) || q == null) throw new ParseException("No quiz");
            var quiz = (Dictionary<string, object>)q;
            if (account.quizzesAnswered.Contains((long)quiz["id"])) throw new ParseException("Quiz already answered");
            return quiz.Where(x => x.Key != "correct").ToDictionary(x => x.Key, x => x.Value);
        }

        static object answerQuiz(Dictionary<string, object> d, Account account, long id, long answerIndex)
        {
            var quiz = (Dictionary<string, object>)d["quiz"];
            if ((long)quiz["id"] != id || !account.quizzesAnswered.Add(id)) throw new ParseException("Quiz already answered");
            bool right = (long)quiz["correct"] == answerIndex;
            if (right) add(account, "spins", 1);
            return new Dictionary<string, object> { { "result", right } };
        }
    }
}
