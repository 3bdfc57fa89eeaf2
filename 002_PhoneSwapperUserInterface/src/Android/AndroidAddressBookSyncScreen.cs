/*
 * Gives the AddressBookSyncScreen presenter an Android view with upload and download buttons.
 * OnCreate inflates the layout, turns each button click into the matching UploadPressed or
 * DownloadPressed event, and passes this activity to the presenter with SetView. The back button
 * raises BackPressed instead of closing the screen, and setup failures are shown through
 * IScreenNavigator rather than crashing the activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PhoneSwapper.Processing;
using Sphere10.Framework;

namespace PhoneSwapper.UserInterface.Android {
    [Activity(Label = "Sync Contacts", ScreenOrientation = ScreenOrientation.Nosensor)]
    public class AndroidAddressBookSyncScreen : Processing.ActivityEx, AddressBookSyncScreen.IPlatformImplementation {
        #region Constructors

        public AndroidAddressBookSyncScreen() {
        }

        public AndroidAddressBookSyncScreen(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        #endregion
        #region Methods

        protected override void OnUserLeaveHint() {
            base.OnUserLeaveHint();
        }

        protected override void OnCreate(Bundle bundle) {
            try {
                base.OnCreate(bundle);
                // Set our view from the layout resource
                SetContentView(Resource.Layout.AndroidAddressBookSyncScreen);

                FindViewById<Button>(Resource.Id.AndroidUploadButton).Click +=
                    (o, e) => RaiseUploadPressed();

                FindViewById<Button>(Resource.Id.AndroidDownloadButton).Click +=
                    (o, e) => RaiseDownloadPressed();

                // Wire up the presenter
                var addressBookSyncScreen = TinyIoCContainer.Current.Resolve<AddressBookSyncScreen>();
                addressBookSyncScreen.SetView(this);
            } catch (Exception ex) {
                // Errors are reported, not rethrown, and the activity remains open in its partly
                // set-up state.
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened", ex.ToDisplayString());
            }
        }

        /// <summary>
        /// Because the base is not called, leaving this screen on back depends entirely on a
        /// BackPressed subscriber.
        /// </summary>
        public sealed override void OnBackPressed() {
            RaiseBackPressedEvent();
        }   

        #endregion
        #region Event Implementations
        public event Sphere10.Framework.EventHandlerEx UploadPressed;

        /// <summary>
        /// Each raiser copies the event to a local before the null check, so a subscriber removed
        /// between the check and the call cannot lead to a null invocation.
        /// </summary>
        protected void RaiseUploadPressed() {
            var uploadPressed = UploadPressed;
            if (uploadPressed != null) {
                uploadPressed();
            }
        }
        public event Sphere10.Framework.EventHandlerEx DownloadPressed;

        protected void RaiseDownloadPressed() {
            var downloadPressed = DownloadPressed;
            if (downloadPressed != null) {
                downloadPressed();
            }
        }
        public event Sphere10.Framework.EventHandlerEx BackPressed;

        protected void RaiseBackPressedEvent() {
            var backPressed = BackPressed;
            if (backPressed != null) {
                backPressed();
            }
        } 

        #endregion
    }
}
