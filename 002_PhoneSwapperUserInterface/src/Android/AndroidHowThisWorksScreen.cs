/*
 * Android activity that acts as the platform view for HowThisWorksScreen. On creation it inflates
 * its layout, resolves a presenter from the container and attaches itself to it. It then relays
 * the hardware back button as BackPressed and loads the URLs it is given into its web view.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Sphere10.Framework;
using PhoneSwapper.Processing;

namespace PhoneSwapper.UserInterface.Android {
    [Activity(Label = "How this works", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Nosensor)]
    public class AndroidHowThisWorksScreen : ActivityEx, HowThisWorksScreen.IPlatformImplementation {
        
        public AndroidHowThisWorksScreen() {
        }

        public AndroidHowThisWorksScreen(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        protected override void OnCreate(Bundle bundle) {
            // Any failure during creation, whether in inflating the layout or resolving the
            // presenter, is shown through the screen navigator instead of ending the activity.
            try {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.AndroidHowThisWorksScreen);
                TinyIoCContainer.Current.Resolve<HowThisWorksScreen>().SetView(this);

            } catch (Exception exception) {
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened", exception.ToDisplayString());
            }
        }

        /// <summary>
        /// Because this override is sealed and never calls the base method, the default back
        /// navigation does not run; leaving the screen depends on whoever handles BackPressed.
        /// </summary>
        public override sealed void OnBackPressed() {
            RaiseBackPressedEvent();
        }

        protected void RaiseBackPressedEvent() {
            if (BackPressed != null)
                BackPressed();
        }

        /// <summary>
        /// The parameter is loaded as a URL into the web view; nothing happens if the layout has no
        /// AndroidWebView view.
        /// </summary>
        public void SetWelcomeText(string url) {
            var welcomeText = FindViewById<WebView>(Resource.Id.AndroidWebView);
            if (welcomeText != null)
                welcomeText.LoadUrl(url);
        }


        public event EventHandlerEx BackPressed;

    }
}
