/*
 * Shows a downloaded address book for the user to review, then writes it to the device once an
 * access pass is confirmed or bought. The view must be attached before SetPayload runs, because
 * SetPayload reads the address book XML from disk, keeps the PIN, and sends one title and
 * description pair per contact to the view. From then on, the view's Save and Back events drive
 * the flow. Both a successful save and a confirmed back end in Cleanup, which deletes the payload
 * file named in settings and clears the stored payload path and PIN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Processing;
using Sphere10.Framework;
using System.IO;
using PhoneSwapper.Tools;

namespace PhoneSwapper.UserInterface {
    public class AcceptScreen : Presenter<AcceptScreen.IPlatformImplementation> {
        private readonly IScreenNavigator _screenNavigator;
        private readonly IAccessPassManager _accessPassManager;
        private readonly ISyncronizationManager _syncronizationManager;
        private readonly INotificationManager _notificationManager;

        private readonly Settings _settings;
        /// <summary>
        /// Both fields stay null until SetPayload loads an AddressBook payload, and SavePressed
        /// relies on both.
        /// </summary>
        private AddressBook _addressBook;
        private string _pin;

        public AcceptScreen(IScreenNavigator screenNavigator, IAccessPassManager accessPassManager, ISyncronizationManager syncronizationManager, INotificationManager notificationManager) {
            _screenNavigator = screenNavigator;
            _accessPassManager = accessPassManager;
            _syncronizationManager = syncronizationManager;
            _notificationManager = notificationManager;
            _addressBook = null;
            _settings = GlobalSettings.Get<Settings>();
        }

        public void SetPayload(SyncronizationItemType type, string fileName, string pin) {
            switch (type) {
                case SyncronizationItemType.AddressBook:
                    // Load payload
                    if (!File.Exists(fileName))
                        throw new FileNotFoundException("Download file not found");                    
                    // The loaded contacts go straight to View, so the view must be attached before
                    // this method is called.
                    if(View == null)
                        throw new Exception("View has not been set.");

                    _pin = pin;
                    _addressBook = XmlProvider.ReadFromFile<AddressBook>(fileName);
                    View.SetContent("Contacts", ToDescriptors(_addressBook));
                    break;
                // Only AddressBook payloads are handled; any other item type throws
                // NotSupportedException carrying the type name.
                default:
                    throw new NotSupportedException(type.ToString());
            }
        }

        protected override void AttachToView() {
            View.BackPressed += BackPressed;
            View.SavePressed += SavePressed;
        }

        private async void SavePressed() {
            try {
                _screenNavigator.ShowHUD("Saving", "checking for access pass");
                var requestedItems = new[] { SyncronizationItemType.AddressBook };

                // The conditions run left to right and stop at the first true one. A PIN matching
                // the stored double-purchase PIN skips both pass checks, and an existing valid
                // pass skips the purchase. A new pass, expiring seven days from now in UTC, is
                // requested only when both checks fail.
                if (IsUsingProblematicPIN(_pin) || await HasValidAccessPass(_pin, requestedItems) || 
                    await PurchaseAccessPass(_pin, requestedItems, DateTime.UtcNow.AddDays(7)) ) {
                    _screenNavigator.ChangeHUDText("Saving", "storing contacts on device");
                    await _syncronizationManager.SyncronizeWithDevice(_addressBook);
                    _screenNavigator.HideHUD();

                    // The notification goes out only after the device sync finishes, and Cleanup
                    // runs only after that, so the payload survives any failure earlier in the
                    // save.
                    await _notificationManager.NotifySaved(SyncronizationItemType.AddressBook, _pin);

                    // cleanup for next time
                    Cleanup();

                    // goto success page
                    _screenNavigator.PushDownloadSuccessScreen();
                }
                else
                    await _screenNavigator.ShowInformation("No access pass", "No access pass was available for your download. Make sure in app purchases are enabled and try again.");
            }
            catch(Exception exception) {
                // A failure in the pass check, the sync or the notification is logged and shown as
                // an error, with the HUD hidden first so it does not cover the error.
                SystemLog.Exception(exception);
                if(_screenNavigator.HUDVisible)
                    _screenNavigator.HideHUD();
                _screenNavigator.ShowError("Save Failed", exception.ToDisplayString());
            }
            finally {
                // The finally block also hides a HUD left open by the no-access-pass branch; the
                // HUDVisible check keeps it from hiding twice.
                if(_screenNavigator.HUDVisible)
                    _screenNavigator.HideHUD();
            }
        }

        private async void BackPressed() {
            // Only a yes answer discards the payload and pops every screen; a no leaves both the
            // screen and the payload as they were.
            if (await _screenNavigator.AskYN("Your contacts have not yet been saved to this device, are you sure you want to go back?", null)) {
                Cleanup();
                _screenNavigator.PopAll();
            }
        }

        private void Cleanup() {
            // A failed delete is swallowed, but the settings are still cleared and saved, so the
            // stored path is dropped even if the file remains.
            if(_settings.PayloadPath != null && File.Exists(_settings.PayloadPath)) {
                // we're not too worried if we couldn't delete it (IOS file protection issues for example)
                ExceptionTool.ExecuteIgnoringException(() => File.Delete(_settings.PayloadPath));
            }
            _settings.PayloadPin = null;
            _settings.PayloadPath = null;
            _settings.Save();
        }

        private IEnumerable<ContentDescriptor> ToDescriptors(AddressBook addressBook) {
            // A null Contacts list becomes an empty sequence, so the view then receives no
            // descriptors.
            return ToDescriptor(addressBook.Contacts ?? new Contact[0]);
        }

        private IEnumerable<ContentDescriptor> ToDescriptor(IEnumerable<Contact> contacts) {
            return contacts.Select(ToDescriptor);
        }

        private ContentDescriptor ToDescriptor(Contact contact) {
            return new ContentDescriptor(GetFriendlyContactName(contact), GetFriendlyContactDescription(contact));
        }

        /// <summary>
        /// Only the middle name's first character is used, so first "Ann", middle "Beth", last
        /// "Lee" gives "Ann B Lee". Blank parts are skipped, so a contact with no names gets an
        /// empty title.
        /// </summary>
        private string GetFriendlyContactName(Contact contact) {
            var builder = new StringBuilder();
            if (!String.IsNullOrWhiteSpace(contact.FirstName))
                builder.AppendFormat("{0} ", contact.FirstName);
            if (!String.IsNullOrWhiteSpace(contact.MiddleName))
                builder.AppendFormat("{0} ", contact.MiddleName.First());
            if (!String.IsNullOrWhiteSpace(contact.LastName))
                builder.AppendFormat("{0}", contact.LastName);
            return builder.ToString();
        }

        /// <summary>
        /// Only the first phone number is shown, or the first email when there are no phones, and
        /// "..." is always appended. With neither, the result is just "...". The builder is still
        /// empty at each length check, so no leading comma is ever added.
        /// </summary>
        private string GetFriendlyContactDescription(Contact contact) {
            var builder = new StringBuilder();
            if (contact.PhoneNumbers.Any()) {
                if (builder.Length > 0)
                    builder.Append(", ");
                builder.AppendFormat("{0}: {1}", contact.PhoneNumbers[0].Type.ToString() ?? "Phone", contact.PhoneNumbers[0].Number ?? String.Empty);
            }
            else if (contact.Emails.Any()) {
                if (builder.Length > 0)
                    builder.Append(", ");
                builder.AppendFormat("{0}: {1}", contact.Emails[0].Type.ToString() ?? "Email", contact.Emails[0].Email ?? String.Empty);
            }

            if(builder.Length > 0)
                builder.Append(" ");

            builder.Append("...");
            return builder.ToString();
        }

        /// <summary>
        /// The match ignores case and surrounding whitespace, so a stored "ab12 " matches the PIN
        /// "AB12". With nothing stored, it never matches.
        /// </summary>
        private bool IsUsingProblematicPIN(string pin) {
            if (_settings.DoublePurchasePreventionPin == null)
                return false;

            return _settings.DoublePurchasePreventionPin.ToUpperInvariant().Trim() == pin.ToUpperInvariant().Trim();
        }

        private Task<bool> HasValidAccessPass(string pin, IEnumerable<SyncronizationItemType> requestedItems) {
            return _accessPassManager.HasValidAccessPass(pin, requestedItems);
        }

        private async Task<bool> PurchaseAccessPass(string pin, IEnumerable<SyncronizationItemType> requestedItems, DateTime expirationDate) {
            // assume purchase doesn't go through, this will unlock transition to 'upload screen'
            var oldValue = _settings.DoublePurchasePreventionPin;
            // The PIN is saved as the double-purchase PIN before the request. While the request is
            // pending, or if the restore below never runs (for example because the request
            // throws), a save with this PIN passes IsUsingProblematicPIN without a pass.
            _settings.DoublePurchasePreventionPin = pin;
            _settings.Save();

            var success = await _accessPassManager.RequestNewAccessPass(pin, requestedItems, expirationDate);

            // restore
            _settings.DoublePurchasePreventionPin = oldValue;
            _settings.Save();

            return success;

        }

        // image descriptor
        public class ContentDescriptor {
            /// <summary>
            /// A null title or description becomes an empty string, so the view never receives null
            /// text.
            /// </summary>
            public ContentDescriptor(string title, string description) {
                Title = title ?? String.Empty;
                Description = description ?? String.Empty;
            }
            public string Title { get; set; }
            public string Description { get; set; }
        }

        //
        // Platform Specific
        //
        public interface IPlatformImplementation {
            /// <summary>
            /// The platform view raises Save and Back, and SetContent receives the heading and the
            /// per-contact descriptors.
            /// </summary>
            event EventHandlerEx SavePressed;
            event EventHandlerEx BackPressed;
            void SetContent(string title, IEnumerable<ContentDescriptor> descriptors);
        }

    }
}
