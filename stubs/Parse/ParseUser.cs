// Stand-in for the Parse .NET client's ParseUser: sign-up, log-in and the current user, whose session token goes with each call.
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse {
    public class ParseUser : ParseObject {
        public ParseUser() : base("_User") {
        }

        /// <summary>
        /// Held only in memory, so it is lost when the process ends; the Parse client stores the
        /// current user on the device across runs.
        /// </summary>
        public static ParseUser CurrentUser { get; private set; }

        public string Username {
            get { return Values.TryGetValue("username", out var name) ? (string)name : null; }
            set { this["username"] = value; }
        }

        public string Password {
            set { this["password"] = value; }
        }

        internal string SessionToken { get; private set; }

        internal override string Endpoint {
            get { return "users"; }
        }

        public async Task SignUpAsync() {
            await SaveAsync(false);
            Values.Remove("password");
            CurrentUser = this;
        }

        public static async Task<ParseUser> LogInAsync(string username, string password) {
            var json = await ParseClient.RequestJsonAsync(HttpMethod.Post, "login", new { username, password }, false);
            var user = new ParseUser();
            user.Read(json);
            CurrentUser = user;
            return user;
        }

        public static void LogOut() {
            CurrentUser = null;
        }

        internal override void Read(JsonElement json) {
            base.Read(json);
            if (json.TryGetProperty("sessionToken", out var token)) {
                SessionToken = token.GetString();
                Values.Remove("sessionToken");
            }
        }
    }
}
