using System;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Parse;
using PhoneSwapper.Processing;
using Sphere10.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhoneSwapper.Tests {
    /// <summary>
    /// A fresh phone's storage for each test, the app's own Parse setup, and the backend's rows read
    /// with the local server's master key.
    /// </summary>
    static class TestSupport {
        public static string FreshPhone() {
            var storage = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(storage);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", storage);
            GlobalSettings.Clear();
            ParseUser.LogOut();
            return storage;
        }

        // The phone's address book and the sync manager over it, joined as IoCRegister joins them.
        public static AndroidAddressBookSyncronizer PhoneSyncronizer() {
            return new AndroidAddressBookSyncronizer(new AndroidAddressBookDataSource(new Android.App.Activity()));
        }

        public static DefaultSyncronizationManager SyncronizationManager() {
            return new DefaultSyncronizationManager(PhoneSyncronizer(), new NoOpProgressLogger());
        }

        public static Task InitializeParse() {
            return new AndroidParseInitializer().InitializeParse();
        }

        // The rows of a class that match a where (as parse-server's REST API takes it), whatever their ACL.
        public static async Task<JsonElement[]> BackendRows(string className, object where) {
            var config = JsonDocument.Parse(File.ReadAllText(FindUp("parse-server/config.json"))).RootElement;
            var url = (Environment.GetEnvironmentVariable("PARSE_SERVER_URL") ?? "http://localhost:1337/parse/").TrimEnd('/')
                + "/classes/" + className + "?where=" + Uri.EscapeDataString(JsonSerializer.Serialize(where));
            using (var client = new HttpClient()) {
                client.DefaultRequestHeaders.Add("X-Parse-Application-Id", config.GetProperty("appId").GetString());
                client.DefaultRequestHeaders.Add("X-Parse-Master-Key", config.GetProperty("masterKey").GetString());
                var json = JsonDocument.Parse(await client.GetStringAsync(url)).RootElement;
                var results = json.GetProperty("results");
                var rows = new JsonElement[results.GetArrayLength()];
                for (var i = 0; i < rows.Length; i++)
                    rows[i] = results[i].Clone();
                return rows;
            }
        }

        static string FindUp(string relativePath) {
            for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent) {
                var candidate = Path.Combine(folder.FullName, relativePath);
                if (File.Exists(candidate))
                    return candidate;
            }
            throw new FileNotFoundException(relativePath);
        }
    }
}
