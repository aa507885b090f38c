// Stand-in for the Parse SDK: users and cloud functions, answered by the game's server (GameServer) in this process.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    /// <summary>
    /// ParseException carries only a message here; the Parse SDK's also has an error Code.
    /// </summary>
    public class ParseException : Exception
    {
        public ParseException(string message) : base(message) { }
    }

    public class ParseObject
    {
        internal Dictionary<string, object> fields = new Dictionary<string, object>();
        public string ObjectId { get; internal set; }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public bool ContainsKey(string key) { return fields.ContainsKey(key); }
    }

    public class ParseUser : ParseObject
    {
        public static ParseUser CurrentUser { get; internal set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            return Task.Run(() => CurrentUser = GameServer.logIn(username, password));
        }

        public Task SignUpAsync()
        {
            return Task.Run(() => CurrentUser = GameServer.signUp(this));
        }

        public Task<ParseUser> FetchAsync()
        {
            return Task.Run(() => GameServer.fetch(this));
        }

        public static Task LogOutAsync()
        {
            return Task.Run(() => { CurrentUser = null; });
        }
    }

    public static class ParseCloud
    {
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            var user = ParseUser.CurrentUser;
            return Task.Run(() => (T)GameServer.call(name, user, parameters ?? new Dictionary<string, object>()));
        }
    }
}
