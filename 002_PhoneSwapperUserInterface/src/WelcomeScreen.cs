/*
 * Presenter for the first screen. It pushes the sync or help screen on button presses, and on
 * display it resumes a pending download whose file is still on disk.
 */
using System.IO;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Tools;
using Sphere10.Framework;

namespace PhoneSwapper.UserInterface {
	public class WelcomeScreen : Presenter<WelcomeScreen.IPlatformImplementation> {
	    readonly IScreenNavigator _screenNavigator;

        public WelcomeScreen(IScreenNavigator screenNavigator) {
            _screenNavigator = screenNavigator;
        }

        protected override void AttachToView() {
			View.SyncAddressBookPressed += SyncAddressBookPressed;
			View.HowThisWorksPressed += HowThisWorksPressed;
			View.Displayed += Displayed;
		}

		void SyncAddressBookPressed() {
			_screenNavigator.PushSyncAddressBookScreen();
		}

        void HowThisWorksPressed()
        {
            _screenNavigator.PushHowThisWorksScreen();
        }

		void Displayed() {
            Settings settings;
            try {
                // If the stored settings cannot be read, they are cleared, ignoring any error
                // while clearing, and read again; a second failure is not caught.
                settings = GlobalSettings.Get<Settings>();
            }
            catch {
                ExceptionTool.ExecuteIgnoringException(GlobalSettings.Clear);
                settings = GlobalSettings.Get<Settings>();
            }

			if (settings.PayloadPath != null) {
				if (File.Exists(settings.PayloadPath)) {
					_screenNavigator.PushAcceptScreen(SyncronizationItemType.AddressBook, settings.PayloadPath, settings.PayloadPin);
					return;
				}
				// The file is gone, so the stale path and PIN are cleared and saved, and later
				// displays skip this check.
				settings.PayloadPath = null;
				settings.PayloadPin = null;
				settings.Save();
			}
		}

		public interface IPlatformImplementation {
			event EventHandlerEx SyncAddressBookPressed;
            event EventHandlerEx HowThisWorksPressed;
			event EventHandlerEx Displayed;
		}
	}
}
