/*
 * Presenter for entering a PIN and downloading the address book stored under it. Next is enabled
 * only while the PIN is non-empty. Pressing it logs on with the upper-cased PIN, picks an
 * address-book item from the available ones, downloads it and writes it as XML to a temp file. The
 * path and PIN are saved in Settings, so WelcomeScreen can reopen the accept screen later. Failed
 * logons are counted in Settings and block further attempts for a while.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Processing;
using Sphere10.Framework;

// ReSharper disable ConvertToLambdaExpression
// ReSharper disable PossibleInvalidOperationException

namespace PhoneSwapper.UserInterface {
	public class DownloadScreen : Presenter<DownloadScreen.IPlatformImplementation> {
        /// <summary>
        /// The third consecutive failed logon starts the lockout.
        /// </summary>
        const int MaxFailedLogonAttemptLockout = 3;
        const int LockoutDurationMIN = 10;
        readonly IScreenNavigator _screenNavigator;
		readonly IUserManager _userManager;
		readonly IAccessPassManager _accessPassManager;
		readonly ISyncronizationManager _syncronizationManager;
		readonly INotificationManager _notificationManager;

		public DownloadScreen(IScreenNavigator screenNavigator, IUserManager userManager, ISyncronizationManager syncronizationManager, IAccessPassManager accessPassManager, INotificationManager notificationManager) {
			_screenNavigator = screenNavigator;
			_userManager = userManager;
			_accessPassManager = accessPassManager;
			_syncronizationManager = syncronizationManager;
		    _notificationManager = notificationManager;
		}

		protected override void AttachToView() {
			View.PinChanged += PinChanged;
			View.NextPressed += NextPressed;
			View.BackPressed += BackPressed;
			View.NextButtonEnabled = false;
		}

		void BackPressed() {
			_screenNavigator.PopScreen();
		}

        /// <summary>
        /// The button stays disabled for the whole request. The finally block re-enables it and
        /// ends any logon on every exit path, including the early returns.
        /// </summary>
        async void NextPressed() {
			try {
                View.NextButtonEnabled = false; // wait for server response
                var settings = GlobalSettings.Get<Settings>();
			    // Because of upper-casing, a PIN typed in lower case logs on the same way, and the
			    // saved PayloadPin is in upper case.
			    var pin = View.Pin.ToUpper();

                if (settings.DownloadLockout != null) {
                    // Example: the lockout ends at 10:30:00 and it is 10:25:24, so 4.6 minutes
                    // remain and the message says 5. Once the lockout time has passed, the counter
                    // and lockout are cleared before this attempt goes on.
                    if (DateTime.Now <= settings.DownloadLockout.Value) {
                        await _screenNavigator.ShowInformation("Temporarily Blocked", string.Format("You have entered a wrong PIN too many times. Please wait {0} minutes before trying again.", ((int)Math.Round(settings.DownloadLockout.Value.Subtract(DateTime.Now).TotalMinutes, 0))));
                        return;
                    }
                    settings.FailedDownloadAttempts = 0;
                    settings.DownloadLockout = null;
                    settings.Save();
                }

                _screenNavigator.ShowHUD("Syncronizing", "opening cloud");
                var logonResult = await _userManager.Logon(pin);
				if(!logonResult.Success) {
					_screenNavigator.HideHUD();
					_screenNavigator.ShowError("PIN Failed", logonResult.ErrorMessage);
                    // With a limit of 3, the third failure sets the lockout to now plus 10
                    // minutes. The count stays at 3 until an expired lockout is cleared above.
                    if (++settings.FailedDownloadAttempts >= MaxFailedLogonAttemptLockout)
                        settings.DownloadLockout = DateTime.Now.Add(TimeSpan.FromMinutes(LockoutDurationMIN));
                    settings.Save();
					return;
				}
                // A successful logon wipes out earlier failures.
                settings.DownloadLockout = null;
                settings.FailedDownloadAttempts = 0;
                settings.Save();
                _screenNavigator.ChangeHUDText("Syncronizing", "searching for contacts");
				var availableItems = (await _syncronizationManager.GetAvailableSyncronizationItems()).ToArray();
				if (!availableItems.Any(item => item.ItemType == SyncronizationItemType.AddressBook)) {
                    _screenNavigator.HideHUD();
                    await _screenNavigator.ShowInformation("No AddressBook Found", "There is nothing available for you to download or your previous upload has expired. Please upload an address book from your other phone before continuing.");
					return;
				}
				// If several address-book items are available, only the first is used.
				var selectedItem = availableItems.First(item => item.ItemType == SyncronizationItemType.AddressBook);
				_screenNavigator.ChangeHUDText("Syncronizing", "downloading contacts");
				var syncItem = await _syncronizationManager.DownloadSyncronizationItem(selectedItem);

				settings.PayloadPin = pin;
				// GetTempFileName creates an empty file with a unique name, and FileMode.Create
				// overwrites it.
				settings.PayloadPath = Path.GetTempFileName();
				// The write runs on a thread-pool thread. Save comes after it, so if the write
				// throws, the new PayloadPath is never saved.
				await Task.Run(() => XmlProvider.WriteToFile(settings.PayloadPath, syncItem, FileMode.Create));
				settings.Save();
				_screenNavigator.HideHUD();

                await _notificationManager.NotifyDownload(SyncronizationItemType.AddressBook, pin);
			    _screenNavigator.PushAcceptScreen(SyncronizationItemType.AddressBook, settings.PayloadPath, pin);
			}
			catch (Exception ex) {
				SystemLog.Exception(ex);
				if (_screenNavigator.HUDVisible)
					_screenNavigator.HideHUD();
				_screenNavigator.ShowError("Download Failed", ex.ToDisplayString());
			}
			finally {
				View.NextButtonEnabled = true;
				if (_userManager.IsLoggedOn)
					_userManager.LogOff();
			}
		}

		void PinChanged() {
			var pin = View.Pin;
			View.NextButtonEnabled = pin.Length > 0;
		}

		public interface IPlatformImplementation {
			String Pin { get; set; }
			Boolean NextButtonEnabled { get; set; }
			event EventHandlerEx PinChanged;
			event EventHandlerEx NextPressed;
			event EventHandlerEx BackPressed;
		}
	}
}
