/*
 * Presenter for the address-book sync screen: back pops the screen, download pushes the download
 * screen, and upload runs a confirmed upload in several steps. The upload generates a user whose
 * PIN is sent with the upload notification and passed to the success screen, while a progress HUD
 * names each step. Any failure is logged and shown as an error. An active logon is ended on every
 * exit path.
 */
using System;
using PhoneSwapper.Processing;
using PhoneSwapper.DataObjects;
using Sphere10.Framework;

namespace PhoneSwapper.UserInterface {
	public class AddressBookSyncScreen : Presenter<AddressBookSyncScreen.IPlatformImplementation> {
	    readonly IScreenNavigator _screenNavigator;
		readonly IUserManager _userManager;
		readonly ISyncronizationManager _syncronizationManager;
		readonly INotificationManager _notificationManager;

        public AddressBookSyncScreen(IScreenNavigator screenNavigator, IUserManager userManager, ISyncronizationManager syncronizationManager, INotificationManager notificationManager) {
	        _screenNavigator = screenNavigator;
	        _userManager = userManager;
            _syncronizationManager = syncronizationManager;
            _notificationManager = notificationManager;
        }

		protected override void AttachToView() {
			View.UploadPressed += UploadPressed;
			View.DownloadPressed += DownloadPressed;
			View.BackPressed += BackPressed;
		}

        void BackPressed() {
			_screenNavigator.PopScreen();
		}

		void DownloadPressed() {
			_screenNavigator.PushDownloadScreen();
		}

        /// <summary>
        /// This is async void, so exceptions cannot reach the caller and the catch block below is
        /// the only place they are handled.
        /// </summary>
        async void UploadPressed() {
            try {
                var proceed = await _screenNavigator.AskYN("A copy of your contacts will be encrypted and stored on our secure cloud for 7 days. Proceed?");
                if (proceed) {
                    _screenNavigator.ShowHUD("Syncronizing", "opening cloud");
                    // The PIN returned here is later shown on the success screen and sent with the
                    // upload notification.
                    var pin = await _userManager.GenerateUser();
                    _screenNavigator.ChangeHUDText("Syncronizing", "fetching contacts");
                    var item = await _syncronizationManager.GetSyncronizationItemFromDevice(SyncronizationItemType.AddressBook);
                    _screenNavigator.ChangeHUDText("Syncronizing", "uploading contacts");
                    await _syncronizationManager.UploadSyncronizationItem(item);
                    await _notificationManager.NotifyUpload(SyncronizationItemType.AddressBook, pin);
                    _screenNavigator.HideHUD();
                    _screenNavigator.PushUploadSuccessScreen(pin);
                }
			}
			catch (Exception ex) {
				SystemLog.Exception(ex);
				// The HUD may not be showing yet, for example when AskYN itself fails, so it is
				// hidden only if visible.
				if(_screenNavigator.HUDVisible)
					_screenNavigator.HideHUD();
                _screenNavigator.ShowError("Something went wrong", ex.ToDisplayString());
			}
			finally {
				// Runs on success, on failure and when the prompt is declined; LogOff is called
				// only when a logon is active.
				if(_userManager.IsLoggedOn)
					_userManager.LogOff();
			}
		}

		public interface IPlatformImplementation {
			event EventHandlerEx UploadPressed;
			event EventHandlerEx DownloadPressed;
			event EventHandlerEx BackPressed;
		}
	}
}
