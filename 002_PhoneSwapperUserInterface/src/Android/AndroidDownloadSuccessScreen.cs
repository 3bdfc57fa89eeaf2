/*
 * Shows a confirmation after contacts have been downloaded, as the view of the
 * DownloadSuccessScreen presenter. OnCreate only inflates the layout and calls SetView, and the
 * one interaction the screen reports is the back button, raised as BackPressed.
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
    [Activity(Label = "Contacts Downloaded", ScreenOrientation = ScreenOrientation.Nosensor)]
    public class AndroidDownloadSuccessScreen : Processing.ActivityEx, DownloadSuccessScreen.IPlatformImplementation {
        #region Constructors

        public AndroidDownloadSuccessScreen() {
        }

        public AndroidDownloadSuccessScreen(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        #endregion

        #region State and Event Handlers

        protected override void OnCreate(Bundle bundle) {
            try {
                base.OnCreate(bundle);
                // Set our view from the layout resource
                SetContentView(Resource.Layout.AndroidDownloadSuccessScreen);

                TinyIoCContainer.Current.Resolve<DownloadSuccessScreen>().SetView(this);
            } catch (Exception ex) {
                // A failure in the layout or the presenter lookup is displayed, and the activity
                // is left open.
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened", ex.ToDisplayString());
            }
        }

        /// <summary>
        /// Overriding without calling the base stops the back key from closing this confirmation by
        /// itself. What happens next is left to BackPressed subscribers.
        /// </summary>
        public sealed override void OnBackPressed() {
            RaiseBackPressedEvent();
        }

        #endregion
        #region Methods

        #endregion
        #region Event Implementations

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
