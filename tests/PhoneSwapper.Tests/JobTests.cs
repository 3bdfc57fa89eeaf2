/*
 * Drives the Android app on the simulated phone, then checks the screen description, the phone's
 * contacts, the saved Settings and the backend's rows. The constructor gives each test fresh
 * storage, and Dispose shuts the app down and resets the billing answer to unpaid, so no test
 * inherits a running app or a paid store. Helpers upload as another phone through the app's own
 * managers and log off afterwards, so the launched app starts with no user. Screen waits use
 * Phone.WaitFor with one shared limit, and backend rows written in the background are polled by
 * Eventually.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.Widget;
using Parse;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Processing;
using PhoneSwapper.UserInterface;
using PhoneSwapper.UserInterface.Android;
using Sphere10.Android.Framework;
using Sphere10.Framework;
using Xunit;

namespace PhoneSwapper.Tests {
    /// <summary>
    /// Each job run as a person runs it: the app launched by the phone, taps and keys, then the
    /// screen, the phone's contacts and the backend's rows checked.
    /// </summary>
    public class JobTests : IDisposable {
        /// <summary>
        /// The longest any screen, dialog or condition wait may take before the test fails.
        /// </summary>
        static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Parse isn't set up here; helpers that reach the backend without the app call
        /// InitializeParse themselves.
        /// </summary>
        public JobTests() {
            TestSupport.FreshPhone();
        }

        /// <summary>
        /// Resetting the billing answer keeps a test that set it to paid from affecting the next
        /// one.
        /// </summary>
        public void Dispose() {
            Phone.Shutdown();
            InAppBillingService.AnswerPaidInTests(false);
        }

        [Fact]
        public async Task StartOpensWelcomeAndRecordsStartupUnlessOffline() {
            // The startup row is written after launch, so Eventually polls for a row dated at or
            // after since.
            var since = DateTime.UtcNow;
            Start();
            Assert.True(await Eventually(async () => (await TestSupport.BackendRows("UserStartupNotification",
                new Dictionary<string, object> { ["DateUTC"] = new Dictionary<string, object> { ["$gte"] = ParseDate(since) } })).Any()));

            // The second launch, offline, must show the no-internet dialog instead.
            Phone.Shutdown();
            Phone.AirplaneMode = true;
            Start();
            Assert.True(Phone.WaitFor("Dialog: Sorry / Phoneswappr needs an internet connection", Limit));
        }

        [Fact]
        public void RestartClosesTheOpenScreens() {
            Start();
            // Sync Contacts now sits above Welcome, so Restart has a screen to close; it is called
            // on the phone's UI thread through Phone.Run.
            Phone.Tap("AndroidSyncAddressBookButton");
            var syncScreen = Phone.Front;
            Phone.Run(() => ((AndroidScreenNavigator)TinyIoCContainer.Current.Resolve<IScreenNavigator>()).Restart());
            Assert.True(Phone.WaitFor("Screen: Welcome", Limit));
            Assert.True(syncScreen.IsDestroyed);
        }

        [Fact]
        public void HowThisWorksLoadsTheHelpAddressAndBackReturns() {
            Start();
            Phone.Tap("AndroidInfoButton");
            // The info button opens a web view on the English help page; Back returns to Welcome.
            Assert.True(Phone.WaitFor("AndroidWebView [WebView] https://help.example/V1.0/en/Welcome.html", Limit));
            Phone.Back();
            Assert.True(Phone.WaitFor("Screen: Welcome", Limit));
        }

        [Fact]
        public async Task UploadStoresThePhonesContactsUnderANewPin() {
            // Contacts saved on the phone before launch become the upload's payload.
            SavePhoneContacts(Ann());
            Start();
            Phone.Tap("AndroidSyncAddressBookButton");
            Phone.Tap("AndroidUploadButton");
            // Answering No to the confirmation leaves Sync Contacts in front with no HUD, so no
            // upload started.
            Phone.Press("No");
            Assert.Equal("Screen: Sync Contacts", Phone.Describe().Split('\n')[0]);
            Assert.Null(Phone.Hud);

            Phone.Tap("AndroidUploadButton");
            Phone.Press("Yes");
            Assert.True(Phone.WaitFor("Screen: Contacts Uploaded", Limit));
            // The PIN is read from its text view on the UI thread.
            var pin = Phone.Run(() => Phone.Front.FindViewById<TextView>(PhoneSwapper.UserInterface.Android.Resource.Id.AndroidPINTextView).Text);
            Assert.Equal(6, pin.Length);
            // One upload notification is recorded under the PIN, and logging on as that PIN
            // downloads the same contact.
            Assert.Single(await TestSupport.BackendRows("UserUploadNotification", new { PIN = pin }));
            Assert.Equal("Lee", (await DownloadAs(pin)).Contacts.Single().LastName);

            // The info dialog quotes the PIN, so the PIN text is checked inside typographic
            // quotes.
            Phone.Tap("AndroidUploadInfoButton");
            Assert.True(Phone.WaitFor($"Use the access PIN “{pin}”", Limit));
            Phone.Press("Ok");
            Phone.Back();
            Assert.True(Phone.WaitFor("Screen: Welcome", Limit));
        }

        [Fact]
        public async Task DownloadKeepsThePayloadAndListsTheContacts() {
            // The second user uploads nothing, giving a PIN with no address book behind it.
            var pin = await UploadFromAnotherPhone(Ann());
            var emptyPin = await UploadFromAnotherPhone();
            Start();
            OpenDownload();
            // Next starts disabled while the PIN field is empty.
            Assert.Contains("AndroidNextButton [Button] \"Next\" (disabled)", Phone.Describe());

            Phone.Type("AndroidDownloadPIN", emptyPin);
            Phone.Tap("AndroidNextButton");
            Assert.True(Phone.WaitFor("Dialog: No AddressBook Found", Limit));
            Phone.Press("Ok");

            // The PIN typed in lower case still finds the upload.
            Phone.Type("AndroidDownloadPIN", pin.ToLowerInvariant());
            Phone.Tap("AndroidNextButton");
            Assert.True(Phone.WaitFor("Screen: Accept Download", Limit));
            Assert.True(Phone.WaitFor("- Ann Lee / Mobile: 555 0100 ...", Limit));
            // The download is held as a payload before anything is saved: Settings keeps its PIN
            // and the path of an XML file holding the address book.
            var settings = GlobalSettings.Get<Settings>();
            Assert.Equal(pin, settings.PayloadPin);
            Assert.Equal("Ann", XmlProvider.ReadFromFile<AddressBook>(settings.PayloadPath).Contacts.Single().FirstName);
            Assert.Single(await TestSupport.BackendRows("UserDownloadNotification", new { PIN = pin }));
        }

        [Fact]
        public async Task DownloadLocksOutAfterThreeWrongPinsUntilTheLockoutEnds() {
            var pin = await UploadFromAnotherPhone(Ann());
            Start();
            OpenDownload();
            // One character enables Next and clearing the field disables it again.
            Phone.Type("AndroidDownloadPIN", "X");
            Assert.DoesNotContain("(disabled)", Phone.Describe());
            Phone.Type("AndroidDownloadPIN", "");
            Assert.Contains("(disabled)", Phone.Describe());

            // Each of three wrong tries shows PIN Failed; the third sets a lockout about ten
            // minutes ahead, checked against nine to allow for elapsed time.
            Phone.Type("AndroidDownloadPIN", "WRONG1");
            for (var attempt = 0; attempt < 3; attempt++)
                TapNextAndDismiss("Dialog: PIN Failed / Your PIN is incorrect");
            var settings = GlobalSettings.Get<Settings>();
            Assert.True(settings.DownloadLockout > DateTime.Now.AddMinutes(9));
            // A fourth tap during the lockout shows Temporarily Blocked and isn't counted, so
            // attempts stay at 3.
            TapNextAndDismiss("Dialog: Temporarily Blocked / You have entered a wrong PIN too many times. Please wait 10 minutes");
            Assert.Equal(3, settings.FailedDownloadAttempts);

            // With the lockout in the past, the next wrong PIN clears it and restarts the count at
            // 1 rather than 4.
            settings.DownloadLockout = DateTime.Now.AddMinutes(-1);
            TapNextAndDismiss("Dialog: PIN Failed");
            Assert.Equal(1, settings.FailedDownloadAttempts);
            Assert.Null(settings.DownloadLockout);

            // The right PIN resets the failure count to 0.
            Phone.Type("AndroidDownloadPIN", pin);
            Phone.Tap("AndroidNextButton");
            Assert.True(Phone.WaitFor("Screen: Accept Download", Limit));
            Assert.Equal(0, settings.FailedDownloadAttempts);
        }

        [Fact]
        public async Task SaveNeedsAnAccessPassThenWritesTheContacts() {
            var pin = await UploadFromAnotherPhone(Ann());
            Start();
            OpenDownload();
            Phone.Type("AndroidDownloadPIN", pin);
            Phone.Tap("AndroidNextButton");
            Assert.True(Phone.WaitFor("Screen: Accept Download", Limit));

            // Unpaid, Save shows No access pass and writes neither contacts nor an AccessPass row.
            Phone.Tap("AndroidAcceptScreen_SaveButton");
            Assert.True(Phone.WaitFor("Dialog: No access pass", Limit));
            Phone.Press("Ok");
            Assert.Empty(PhoneContacts());
            Assert.Empty(await TestSupport.BackendRows("AccessPass", new { PIN = pin }));

            // Paid, Save stores a pass, writes the contacts, records a save notification, clears
            // the payload path and deletes its file; the path is kept here to check the deletion.
            InAppBillingService.AnswerPaidInTests(true);
            var payload = GlobalSettings.Get<Settings>().PayloadPath;
            Phone.Tap("AndroidAcceptScreen_SaveButton");
            Assert.True(Phone.WaitFor("Screen: Contacts Downloaded", Limit));
            Assert.Equal("Ann Lee", PhoneContacts().Select(c => c.FirstName + " " + c.LastName).Single());
            Assert.Single(await TestSupport.BackendRows("AccessPass", new { PIN = pin }));
            Assert.Single(await TestSupport.BackendRows("UserSaveNotification", new { PIN = pin }));
            Assert.Null(GlobalSettings.Get<Settings>().PayloadPath);
            Assert.False(File.Exists(payload));
            Phone.Back();
            Assert.True(Phone.WaitFor("Screen: Welcome", Limit));
        }

        [Fact]
        public void PendingPayloadOpensAcceptAtStartAndBackDropsIt() {
            var settings = GlobalSettings.Get<Settings>();
            // A payload left in Settings, backed by a real contacts file, as if an earlier run
            // stopped before saving.
            settings.PayloadPath = Path.GetTempFileName();
            settings.PayloadPin = "ABCDEF";
            XmlProvider.WriteToFile(settings.PayloadPath, new AddressBook { Contacts = new[] { Ann() } }, FileMode.Create);
            settings.Save();
            // Kept because Back clears settings.PayloadPath.
            var payload = settings.PayloadPath;
            Start();
            Assert.True(Phone.WaitFor("Screen: Accept Download", Limit));
            Assert.True(Phone.WaitFor("- Ann Lee", Limit));

            // Back from Accept Download asks before discarding unsaved contacts; Yes returns to
            // Welcome and drops both path and file.
            Phone.Back();
            Assert.True(Phone.WaitFor("Your contacts have not yet been saved to this device", Limit));
            Phone.Press("Yes");
            Assert.True(Phone.WaitFor("Screen: Welcome", Limit));
            Assert.Null(settings.PayloadPath);
            Assert.False(File.Exists(payload));

            // Relaunched with the path pointing at the deleted file, startup clears path and PIN
            // and stays on Welcome instead of opening Accept Download.
            Phone.Shutdown();
            settings.PayloadPath = payload;
            settings.PayloadPin = "ABCDEF";
            Start();
            Assert.True(Phone.WaitFor(() => settings.PayloadPath == null && settings.PayloadPin == null, Limit));
            Assert.Equal("Welcome", Phone.Screen);
        }

        [Fact]
        public void HomePausesTheAppAndOpeningItRunsTheInitializerAgain() {
            Start();
            // Resolved from the container so its paused state can be watched across Home and Open.
            var application = TinyIoCContainer.Current.Resolve<ApplicationEx>();
            Phone.Home();
            Assert.Equal("Launcher", Phone.Screen);
            Assert.True(application.IsPaused);

            // Going offline before reopening shows that the initializer runs again on resume: the
            // no-internet dialog appears over Welcome.
            Phone.AirplaneMode = true;
            Phone.Open();
            Assert.False(application.IsPaused);
            Assert.True(Phone.WaitFor("Screen: Welcome", Limit));
            Assert.True(Phone.WaitFor("needs an internet connection", Limit));
        }

        [Fact]
        public void FailuresShowAnErrorDialogAndGoToTheConsole() {
            // The real error writer is saved so finally can restore it; meanwhile failures written
            // to Console.Error land in log.
            var console = Console.Error;
            var log = new StringWriter();
            Start();
            try {
                Console.SetError(log);
                // Pointing the backend elsewhere makes the upload fail with a ParseException.
                Environment.SetEnvironmentVariable("PARSE_SERVER_URL", "http://localhost:1/parse/");
                Phone.Tap("AndroidSyncAddressBookButton");
                Phone.Tap("AndroidUploadButton");
                Phone.Press("Yes");
                Assert.True(Phone.WaitFor("Dialog: Something went wrong", Limit));
                Assert.Contains("ParseException", log.ToString());

                // Welcome resumes when Back leaves Sync Contacts, and runs the initializer again.
                Phone.Press("Ok");
                // Swapping in a failing initializer before Back makes Welcome's resumption fault,
                // and its message shows in the dialog.
                TinyIoCContainer.Current.Register<IAppInitializer>(new FailingInitializer());
                Phone.Back();
                Assert.True(Phone.WaitFor("Dialog: Something's happened / The services failed to start", Limit));
            } finally {
                // Cleared rather than restored, so BackendRows falls back to its default server
                // address.
                Environment.SetEnvironmentVariable("PARSE_SERVER_URL", null);
                Console.SetError(console);
            }
        }

        [Fact]
        public async Task PrototypeScreenOffersDownloadThenMergesAndUploads() {
            Start();
            var pin = await UploadFromAnotherPhone(Ann());
            // Logging on as the uploaded PIN lets the sync manager see that user's item.
            await new DefaultUserManager(new DefaultPinGenerator()).Logon(pin);
            // The screen is kept alive only by the handlers it attaches to the view's events; each
            // finished step shows as one more HideHUD call.
            var view = new PrototypeView();
            var sync = TinyIoCContainer.Current.Resolve<ISyncronizationManager>();
            new PrototypeScreen(view, TinyIoCContainer.Current.Resolve<IScreenNavigator>(), sync,
                TinyIoCContainer.Current.Resolve<IPhoneSwapperCapabilities>());

            // Refreshing finds the available item and shows the download button.
            Phone.Run(() => view.Refreshed(view));
            Assert.True(Phone.WaitFor(() => view.HudHidden == 1, Limit));
            Assert.True(view.DownloadButtonVisible);

            Phone.Run(() => view.Download(view));
            Assert.True(Phone.WaitFor(() => view.HudHidden == 2, Limit));
            Assert.Equal("Ann", PhoneContacts().Single().FirstName);

            // Uploading adds a second item for the same user, so two are listed.
            Phone.Run(() => view.Upload(view));
            Assert.True(Phone.WaitFor(() => view.HudHidden == 3, Limit));
            Assert.Equal(2, (await sync.GetAvailableSyncronizationItems()).Count());

            // Logged off, each step fails: the HUD goes and the error shows.
            ParseUser.LogOut();
            // Logged off, each press must still hide the HUD once and show an error dialog, three
            // in all.
            foreach (var press in new[] { view.Refreshed, view.Download, view.Upload }) {
                // Taken before each press so the wait checks only that press's increase.
                var hidden = view.HudHidden;
                Phone.Run(() => press(view));
                Assert.True(Phone.WaitFor(() => view.HudHidden == hidden + 1, Limit));
            }
            Assert.Equal(3, Phone.Dialogs.Count(dialog => dialog.Title == "Something went wrong"));
        }

        class FailingInitializer : IAppInitializer {
            /// <summary>
            /// Returns a faulted task instead of throwing, so the failure appears when the caller
            /// awaits it.
            /// </summary>
            public Task Initialize() => Task.FromException(new InvalidOperationException("The services failed to start"));
        }

        /// <summary>
        /// The explicit event implementations route each subscription into a public delegate field,
        /// so the test can raise the screen's events by invoking those fields.
        /// </summary>
        class PrototypeView : PrototypeScreen.IPlatformImplementation {
            public int HudHidden;
            public void ShowHUD(string title, string detail) { }
            public void ChangeHUDText(string title, string detail) { }
            public void HideHUD() { HudHidden++; }
            public bool DownloadButtonVisible { get; set; }
            public EventHandlerEx<PrototypeScreen.IPlatformImplementation> Refreshed, Download, Upload;
            event EventHandlerEx<PrototypeScreen.IPlatformImplementation> PrototypeScreen.IPlatformImplementation.ScreenRefreshed { add { Refreshed += value; } remove { Refreshed -= value; } }
            event EventHandlerEx<PrototypeScreen.IPlatformImplementation> PrototypeScreen.IPlatformImplementation.DownloadPressed { add { Download += value; } remove { Download -= value; } }
            event EventHandlerEx<PrototypeScreen.IPlatformImplementation> PrototypeScreen.IPlatformImplementation.UploadPressed { add { Upload += value; } remove { Upload -= value; } }
        }

        /// <summary>
        /// Launch returns before the app is in front, so the wait ensures a screen other than the
        /// launcher shows.
        /// </summary>
        static void Start() {
            Phone.Launch(typeof(AndroidApplication).Assembly);
            Assert.True(Phone.WaitFor(() => Phone.Screen != "Launcher", Limit));
        }

        static void OpenDownload() {
            Phone.Tap("AndroidSyncAddressBookButton");
            Phone.Tap("AndroidDownloadButton");
            Assert.True(Phone.WaitFor("Screen: Get Contacts", Limit));
        }

        /// <summary>
        /// Waiting for Next to be enabled again after dismissing keeps the following tap from
        /// landing on a disabled button.
        /// </summary>
        static void TapNextAndDismiss(string dialog) {
            Phone.Tap("AndroidNextButton");
            Assert.True(Phone.WaitFor(dialog, Limit));
            Phone.Press("Ok");
            Assert.True(Phone.WaitFor(() => !Phone.Describe().Contains("(disabled)"), Limit));
        }

        static Contact Ann() {
            return new Contact {
                FirstName = "Ann", LastName = "Lee",
                PhoneNumbers = new[] { new ContactPhoneNumber { Type = ContactPhoneNumberType.Mobile, Number = "555 0100" } }
            };
        }

        static void SavePhoneContacts(params Contact[] contacts) {
            // Blocks on the asynchronous sync because the helper is synchronous.
            TestSupport.PhoneSyncronizer().SyncronizeAddressBookAsync(new AddressBook { Contacts = contacts }).Wait();
        }

        static Contact[] PhoneContacts() {
            // A new data source each time, so the contacts are read from the phone as they are
            // now.
            return new AndroidAddressBookDataSource(new Android.App.Activity()).GetAllContacts().ToArray();
        }

        // What the old phone does on Upload, through the app's own managers; logged off after.
        static async Task<string> UploadFromAnotherPhone(params Contact[] contacts) {
            // Parse is set up here because this may run before the app is launched; with no
            // contacts only the user is created.
            await TestSupport.InitializeParse();
            var users = new DefaultUserManager(new DefaultPinGenerator());
            var pin = await users.GenerateUser();
            if (contacts.Any())
                await TestSupport.SyncronizationManager().UploadSyncronizationItem(new AddressBook { Contacts = contacts });
            users.LogOff();
            return pin;
        }

        static async Task<AddressBook> DownloadAs(string pin) {
            // Logs on as the PIN and expects exactly one item; LogOut in finally leaves no user
            // current even if the download fails.
            await new DefaultUserManager(new DefaultPinGenerator()).Logon(pin);
            try {
                var manager = TestSupport.SyncronizationManager();
                return (AddressBook)await manager.DownloadSyncronizationItem((await manager.GetAvailableSyncronizationItems()).Single());
            } finally {
                ParseUser.LogOut();
            }
        }

        static object ParseDate(DateTime utc) {
            // Parse's REST date object; T and Z are written literally, so the value must already
            // be UTC.
            return new Dictionary<string, object> { ["__type"] = "Date", ["iso"] = utc.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") };
        }

        /// <summary>
        /// Tries up to 100 times, 200 ms apart, about 20 seconds plus the condition's own time, and
        /// returns false rather than throwing.
        /// </summary>
        static async Task<bool> Eventually(Func<Task<bool>> condition) {
            for (var i = 0; i < 100; i++) {
                if (await condition())
                    return true;
                await Task.Delay(200);
            }
            return false;
        }
    }
}
