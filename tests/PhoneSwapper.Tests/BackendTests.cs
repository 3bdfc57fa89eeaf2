/*
 * Exercises the app's user, sync, access-pass, notification, reachability and message-box services
 * directly, then checks their results against rows read back from the parse-server backend and
 * against the simulated phone. xunit builds a new instance for each fact, so the constructor gives
 * every test fresh phone storage and a new Parse setup. The logged-on Parse user is shared state:
 * GenerateUser makes the new user current until LogOff or the next constructor. Tests that turn on
 * airplane mode or change the server URL put them back in a finally block, because the phone and
 * the process environment outlive the test instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Android;
using Android.App;
using ICSharpCode.SharpZipLib.Zip;
using Parse;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Processing;
using PhoneSwapper.UserInterface.Android;
using Xunit;

namespace PhoneSwapper.Tests {
    // The app's services against the real parse-server, joined as IoCRegister joins them; the phone's connectivity and message boxes.
    public class BackendTests {
        /// <summary>
        /// The one item type passed to every access-pass call, so a request and a later check
        /// always name the same set.
        /// </summary>
        static readonly SyncronizationItemType[] AddressBookOnly = { SyncronizationItemType.AddressBook };

        /// <summary>
        /// FreshPhone runs first and clears settings and the logged-on user, then Parse is set up
        /// over that state; the constructor blocks on the task because it can't be async.
        /// </summary>
        public BackendTests() {
            TestSupport.FreshPhone();
            TestSupport.InitializeParse().GetAwaiter().GetResult();
        }

        [Fact]
        public async Task PinUsersSignUpLogOnAndRetryTakenPins() {
            // GenerateUser signs up a new user and leaves it logged on, so LogOff is needed before
            // the same PIN can be tried with Logon.
            var users = new DefaultUserManager(new DefaultPinGenerator());
            var pin = await users.GenerateUser();
            Assert.Equal(6, pin.Length);
            users.LogOff();
            Assert.False(users.IsLoggedOn);

            // Logging on with the PIN succeeds and the user's username is the PIN itself, so the
            // PIN serves as the username.
            var logon = await users.Logon(pin);
            Assert.True(logon.Success && users.IsLoggedOn && logon.LoggedOnUser.Username == pin);
            users.LogOff();

            // A prefix plus 32 hex digits can't be any user's PIN, so logon fails and leaves
            // nobody logged on.
            var wrong = await users.Logon("no-" + Guid.NewGuid().ToString("N"));
            Assert.False(wrong.Success || users.IsLoggedOn);
            Assert.StartsWith("Your PIN is incorrect", wrong.ErrorMessage);

            // The queue hands out the already taken pin first and fresh second; GenerateUser
            // returning fresh shows that a taken PIN makes it ask the generator again.
            var fresh = new DefaultPinGenerator().GeneratePIN();
            Assert.Equal(fresh, await new DefaultUserManager(new Pins(pin, fresh)).GenerateUser());
        }

        [Fact]
        public async Task AnUploadedAddressBookIsListedAndDownloadedOnlyByItsUser() {
            var users = new DefaultUserManager(new DefaultPinGenerator());
            var sync = TestSupport.SyncronizationManager();
            await users.GenerateUser();
            // Captured now because the second GenerateUser below replaces the current user.
            var userId = ParseUser.CurrentUser.ObjectId;
            var book = new AddressBook { Contacts = new[] { new Contact { FirstName = "Grace", PhoneNumbers = new[] { new ContactPhoneNumber { Number = "555-0300" } } } } };

            await sync.UploadSyncronizationItem(book);
            // The user is brand new, so the item just uploaded is the only one listed.
            var item = Assert.Single(await sync.GetAvailableSyncronizationItems());
            Assert.Equal(SyncronizationItemType.AddressBook, item.ItemType);
            var contact = Assert.Single(((AddressBook)await sync.DownloadSyncronizationItem(item)).Contacts);
            Assert.Equal("Grace 555-0300", contact.FirstName + " " + contact.PhoneNumbers.Single().Number);

            // Stored encrypted, described by a row that only its user may read.
            using (var http = new HttpClient())
            using (var zip = new ZipFile(new MemoryStream(await http.GetByteArrayAsync(item.FileUrl))))
                Assert.True(zip[0].IsCrypted);
            // The description row is found by the stored file's name, the last segment of the file
            // URL; BackendRows queries with the master key, so the row's ACL can't hide it.
            var row = Assert.Single(await TestSupport.BackendRows("SyncronizationItemDescription", new { File = item.FileUrl.Segments.Last() }));
            // The ACL's keys are the ids granted access; exactly the uploader's id means neither
            // the public nor any other user can read it.
            Assert.Equal(new[] { userId }, row.GetProperty("ACL").EnumerateObject().Select(p => p.Name));

            // A second sign-up makes a new user current, and it sees nothing, so listing is per
            // user.
            await users.GenerateUser();
            Assert.Empty(await sync.GetAvailableSyncronizationItems());

            // Logged off, each of the four entry points must throw a plain Exception with this
            // message; ThrowsAsync<Exception> demands that exact type, not a subclass.
            users.LogOff();
            foreach (var call in new Func<Task>[] {
                () => sync.UploadSyncronizationItem(book), () => sync.GetAvailableSyncronizationItems(),
                () => sync.DownloadSyncronizationItem(item), () => sync.GetSyncronizationItemFromDevice(SyncronizationItemType.AddressBook) })
                Assert.Equal("User not logged on", (await Assert.ThrowsAsync<Exception>(call)).Message);
        }

        [Fact]
        public async Task AnAccessPassIsStoredOnlyWhenBoughtAndValidOnlyUntilItExpires() {
            var pin = new DefaultPinGenerator().GeneratePIN();
            // A newly generated PIN has no pass yet.
            Assert.False(await new DefaultAccessPassManager(new Store(true)).HasValidAccessPass(pin, AddressBookOnly));

            // A declined purchase returns false and leaves no AccessPass row for the PIN.
            Assert.False(await new DefaultAccessPassManager(new Store(false)).RequestNewAccessPass(pin, AddressBookOnly, DateTime.UtcNow.AddDays(7)));
            Assert.Empty(await TestSupport.BackendRows("AccessPass", new { PIN = pin }));

            var passes = new DefaultAccessPassManager(new Store(true));
            // A pass that expired a minute ago is still stored once paid for, but
            // HasValidAccessPass rejects it because its expiry has passed.
            Assert.True(await passes.RequestNewAccessPass(pin, AddressBookOnly, DateTime.UtcNow.AddMinutes(-1)));
            Assert.Single(await TestSupport.BackendRows("AccessPass", new { PIN = pin }));
            Assert.False(await passes.HasValidAccessPass(pin, AddressBookOnly));

            // A second request for the same PIN, good for a week, makes the check succeed even
            // though the expired pass remains.
            Assert.True(await passes.RequestNewAccessPass(pin, AddressBookOnly, DateTime.UtcNow.AddDays(7)));
            Assert.True(await passes.HasValidAccessPass(pin, AddressBookOnly));
        }

        [Fact]
        public async Task NotificationsAreRecordedAndStartupNeverFaults() {
            // The blank device and location providers give the fixed device fields asserted below.
            var notifications = new DefaultNotificationManager(new DefaultUserInformationProvider(new BlankDeviceIdentifier(), new BlankLocationProvider()));
            var pin = new DefaultPinGenerator().GeneratePIN();
            // Lower bound for the stored DateUTC, set one second back as slack.
            var before = DateTime.UtcNow.AddSeconds(-1);

            await notifications.NotifyUpload(SyncronizationItemType.AddressBook, pin);
            var row = Assert.Single(await TestSupport.BackendRows("UserUploadNotification", new { PIN = pin }));
            // ItemType is stored as 0 for AddressBook and DeviceID as -1 from the blank
            // identifier; JsonElement prints each raw value, so the joined string compares all
            // five fields at once.
            Assert.Equal($"0, -1, Android 4.4.2, {Environment.MachineName}, {Environment.ProcessorCount}",
                string.Join(", ", new[] { "ItemType", "DeviceID", "DeviceOperatingSystem", "DeviceName", "DeviceProcessorCount" }.Select(k => row.GetProperty(k))));
            // Parse stores a date as an object whose iso string must fall between before and now.
            Assert.InRange(row.GetProperty("DateUTC").GetProperty("iso").GetDateTime().ToUniversalTime(), before, DateTime.UtcNow);

            await notifications.NotifyStartup();
            // A REST where clause with $gte on a Parse Date object selects startup rows written
            // since before; rows from other tests may match too, so only non-empty is checked.
            var since = JsonDocument.Parse("{\"DateUTC\":{\"$gte\":{\"__type\":\"Date\",\"iso\":\"" + before.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'") + "\"}}}").RootElement;
            Assert.NotEmpty(await TestSupport.BackendRows("UserStartupNotification", since));

            // With the server URL changed, NotifyStartup must still complete without throwing,
            // since any exception fails the test; finally restores the variable because
            // BackendRows reads it.
            var server = Environment.GetEnvironmentVariable("PARSE_SERVER_URL");
            Environment.SetEnvironmentVariable("PARSE_SERVER_URL", "http://localhost:1/parse/");
            try {
                await notifications.NotifyStartup();
            } finally {
                Environment.SetEnvironmentVariable("PARSE_SERVER_URL", server);
            }
        }

        [Fact]
        public void TheInternetIsReachableExceptInAirplaneMode() {
            // Airplane mode is switched off again in finally so later tests aren't left offline.
            var reachability = new AndroidReachabilityProvider(new Activity());
            Assert.True(reachability.HasInternetConnection());
            Phone.AirplaneMode = true;
            try {
                Assert.False(reachability.HasInternetConnection());
            } finally {
                Phone.AirplaneMode = false;
            }
        }

        [Fact]
        public async Task AMessageBoxAnswersTheButtonPressed() {
            // Offline, the app opens on the no-internet "Sorry" dialog, which gives a known front
            // screen to clear before the boxes are shown; Describe supplies the failure message.
            Phone.AirplaneMode = true;
            try {
                Phone.Launch(typeof(AndroidApplication).Assembly);
                Assert.True(Phone.WaitFor("Sorry", TimeSpan.FromSeconds(10)), Phone.Describe());
                Phone.Press("Ok");
                // Phone.Run hands back a task that completes with the box's result once a button
                // is pressed, so Press comes before the await.
                var answer = Phone.Run(() => MessageBox.Show(Phone.Front, MessageBoxType.Info, "Keep going?", "Question", MessageBoxButton.YesNo));
                Phone.Press("No");
                Assert.Equal(MessageBoxResult.No, await answer);

                answer = Phone.Run(() => MessageBox.Show(Phone.Front, MessageBoxType.Info, "Keep going?", "Question", MessageBoxButton.YesNoCancel));
                Phone.Press("Cancel");
                Assert.Equal(MessageBoxResult.Cancel, await answer);

                // Back closes a dialog with buttons without a choice.
                answer = Phone.Run(() => MessageBox.Show(Phone.Front, MessageBoxType.Info, "Keep going?", "Question", MessageBoxButton.YesNo));
                Phone.Back();
                // WaitAsync caps the wait at ten seconds, so a box that never answers fails the
                // test instead of hanging it.
                Assert.Equal(MessageBoxResult.None, await answer.WaitAsync(TimeSpan.FromSeconds(10)));
            } finally {
                Phone.Shutdown();
            }
        }

        // Hands out the given PINs in turn.
        class Pins(params string[] pins) : IPinGenerator {
            readonly Queue<string> _pins = new Queue<string>(pins);

            /// <summary>
            /// Dequeue throws once the queue is empty, so a test must supply at least as many PINs
            /// as GenerateUser asks for.
            /// </summary>
            public string GeneratePIN() => _pins.Dequeue();
        }

        // The app store, answering each purchase as paid or declined.
        class Store(bool pays) : IInAppPurchaseProvider {
            public Task PrefetchProductInformation() => Task.CompletedTask;

            public Task<bool> RequestUserPurchase() => Task.FromResult(pays);
        }
    }
}
