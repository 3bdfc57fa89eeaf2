/*
 * Provides the app's screen navigation and dialog services on Android through the application
 * object's navigation controller, using the current activity as the owner of every message box and
 * progress dialog. Most screen pushes look up a concrete activity type registered in TinyIoC under
 * a screen's platform interface, check that type, then push it with an animation. Values a screen
 * needs are stored in the application's property bag before the push. Failures are logged and
 * shown as an "Unexpected Error" dialog instead of being rethrown. One progress-dialog field is
 * shared by the HUD methods and the HUDVisible property.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using PhoneSwapper.Processing;
using PhoneSwapper.DataObjects;
using Sphere10.Framework;
using Environment = System.Environment;

namespace PhoneSwapper.UserInterface.Android {
    public class AndroidScreenNavigator : IScreenNavigator {
        public AndroidScreenNavigator(ApplicationEx applicationContext) {
            _context = applicationContext;
        }

        public void Startup() {
        }

        public void Restart() {
            // Passing true clears the whole activity stack before the startup screen is pushed
            // with a fade.
            PushActivity(typeof(AndroidStartupScreen), AnimationType.Fade, true);
        }

        public void PushWelcomeScreen() {
            PushScreen<WelcomeScreen.IPlatformImplementation>(AnimationType.Forward);
        }

        public void PushSyncAddressBookScreen() {
            PushScreen<AddressBookSyncScreen.IPlatformImplementation>(AnimationType.Forward);
        }

        public void PushHowThisWorksScreen() {
            PushScreen<HowThisWorksScreen.IPlatformImplementation>(AnimationType.Forward);
        }

        public void PushUploadSuccessScreen(string pin) {
            // The push passes only an activity type, so the PIN goes through the shared property
            // bag under "PIN" and must be set before the push.
            _context.PropertyBag["PIN"] = pin;
            PushScreen<UploadSuccessScreen.IPlatformImplementation>(AnimationType.Forward);
        }

        public void PushDownloadScreen() {
            PushScreen<DownloadScreen.IPlatformImplementation>(AnimationType.Forward);
        }

        public void PushAcceptScreen(SyncronizationItemType itemType, string fileName, string pin) {
            // PIN uses the same "PIN" key as the upload success screen, so each of these pushes
            // replaces the value stored by the other.
            _context.PropertyBag["FILENAME"] = fileName;
            _context.PropertyBag["PIN"] = pin;
            PushScreen<AcceptScreen.IPlatformImplementation>(AnimationType.Forward);
        }

        public void PushDownloadSuccessScreen() {
            PushScreen<DownloadSuccessScreen.IPlatformImplementation>(AnimationType.Forward);
        }

        public void PopScreen() {
            try {
                // Goes back one activity with the backward animation; an error is logged and
                // shown, and the caller gets no exception.
                _context.NavigationController.PopActivity(AnimationType.Backward);
            } catch (Exception ex) {
                SystemLog.Exception(ex);
                MessageBox.ShowError(_context.CurrentActivity, "Unexpected Error", ex.ToDisplayString());
            }
        }

        public void PopAll() {
            try {
                // Returns to the first activity on the stack with a fade, handling errors the same
                // way as PopScreen.
                _context.NavigationController.PopToFirst(AnimationType.Fade);
            } catch (Exception ex) {
                SystemLog.Exception(ex);
                MessageBox.ShowError(_context.CurrentActivity, "Unexpected Error", ex.ToDisplayString());
            }
        }

        public async Task<bool> AskYN(string question, string title = null) {
            // Returns true only when the user picks Yes; any other result gives false.
            return (await MessageBox.Show(_context.CurrentActivity, MessageBoxType.Info, question, title, MessageBoxButton.YesNo)) == MessageBoxResult.Yes;
        }

        public async Task ShowPermanentError(string title, string error) {
            await MessageBox.Show(_context.CurrentActivity, MessageBoxType.Alert, error, title, MessageBoxButton.OK);
        }

        public void ShowError(string title, string error) {
            MessageBox.ShowError(_context.CurrentActivity, title, error);
        }


        public async Task ShowInformation(string title, string message) {
            await MessageBox.ShowInfo(_context.CurrentActivity, message, title);
        }

        public void ShowHUD(string title, string detail) {
            try {
                // Kept in the field so ChangeHUDText and HideHUD act on this same dialog.
                _progressDialog = ProgressDialog.Show(_context.CurrentActivity, title, detail);
                _progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            } catch (Exception ex) {
                ShowError("Error", ex.ToDisplayString());
            }
        }

        public void ChangeHUDText(string title, string detail) {
            try {
                // If no HUD is being held, the field is null; the resulting exception is caught
                // and shown as an error dialog.
                _progressDialog.SetTitle(title);
                _progressDialog.SetMessage(detail);
            } catch (Exception ex) {
                ShowError("Error", ex.ToDisplayString());
            }
        }

        public void HideHUD() {
            try {
                if (_progressDialog != null) {
                    if (_progressDialog.IsShowing)
                        _progressDialog.Dismiss();
                    // The field is cleared even when the dialog was already hidden, so HUDVisible
                    // reads false afterwards.
                    _progressDialog = null;
                }
            } catch (Exception ex) {
                ShowError("Error", ex.ToDisplayString());
            }
        }

        public bool HUDVisible {
            // Visible needs both a held dialog and one still showing; a dismissed but held dialog
            // counts as hidden.
            get { return _progressDialog != null && _progressDialog.IsShowing; }
        }

        public void Exit(int exitCode) {
            Environment.Exit(exitCode);
        }

        #region Utilities

        private void PushScreen<TView>(AnimationType animationType)
            where TView : class {
            try {
                // The registration key is the interface's full name, which for a nested interface
                // like WelcomeScreen.IPlatformImplementation contains a '+' between the two type
                // names.
                var viewType = TinyIoCContainer.Current.Resolve<Type>(typeof(TView).FullName);
                // Both checks throw into the catch below, so a wrongly registered type ends in an
                // error dialog rather than a crash.
                if (!typeof(TView).IsAssignableFrom(viewType))
                    throw new Exception($"Implementation error. The screen '{viewType.Name}' must implement '{typeof(TView).FullName}'");
                if (!typeof(ActivityEx).IsAssignableFrom(viewType))
                    throw new Exception($"Implementation error. The screen '{viewType.Name}' must inherit from '{typeof(ActivityEx).FullName}'");
                PushActivity(viewType, animationType);
            } catch (Exception ex) {
                SystemLog.Exception(ex);
                MessageBox.ShowError(_context.CurrentActivity, "Unexpected Error", ex.ToDisplayString());
            }
        }

        /// <summary>
        /// clearStack picks ClearAllThenPushActivity; the default, false, adds the activity on top
        /// of the current stack.
        /// </summary>
        private void PushActivity(Type activityType, AnimationType animationType, bool clearStack = false) {
            try {
                if (clearStack)
                    _context.NavigationController.ClearAllThenPushActivity(activityType, animationType);
                else
                    _context.NavigationController.PushActivity(activityType, animationType);
            } catch (Exception ex) {
                SystemLog.Exception(ex);
                MessageBox.ShowError(_context.CurrentActivity, "Unexpected Error", ex.ToDisplayString());
            }
        }
        #endregion

        /// <summary>
        /// The application object provides the navigation controller, the current activity and the
        /// property bag used above.
        /// </summary>
        private readonly ApplicationEx _context;
        private ProgressDialog _progressDialog;
    }
}
