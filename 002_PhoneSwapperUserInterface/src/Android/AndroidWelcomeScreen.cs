/*
 * Serves as the entry screen and the view of the WelcomeScreen presenter, reporting address-book
 * sync and how-this-works taps as events. Each resume runs the app initializer taken from the
 * container, and the Displayed event fires after the resume. Unlike the other screens, back is
 * handled here directly by popping the navigator's screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Sphere10.Framework;
using SystemLog=Sphere10.Framework.SystemLog;

namespace PhoneSwapper.UserInterface.Android {
    [Activity(Label = "Welcome", ScreenOrientation = ScreenOrientation.Nosensor)]
    public class AndroidWelcomeScreen : PhoneSwapper.Processing.ActivityEx, WelcomeScreen.IPlatformImplementation {
        #region Constructors

        public AndroidWelcomeScreen() {
        }

        public AndroidWelcomeScreen(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        #endregion
        #region State and Event Handlers

        protected override async void OnCreate(Bundle bundle) {
            try {
                base.OnCreate(bundle);
                // Set our view from the layout resource
                SetContentView(Resource.Layout.AndroidWelcomeScreen);

                FindViewById<Button>(Resource.Id.AndroidSyncAddressBookButton).Click +=
                    (o, e) => RaiseSyncAddressBookPressed();

                FindViewById<ImageButton>(Resource.Id.AndroidInfoButton).Click +=
                    (o, e) => RaiseHowThisWorksPressed();

                // Wire up the presenter
                var welcomeScreen = TinyIoCContainer.Current.Resolve<WelcomeScreen>();
                welcomeScreen.SetView(this);
            } catch (Exception ex) {
                // Setup failures are logged before they are displayed, the same as resume
                // failures.
                SystemLog.Exception(ex);
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened",
                                                                               ex.ToDisplayString());
            }
        }

        /// <summary>
        /// Initialization runs on every resume, not just the first, and is awaited after the base
        /// call so the base resume work finishes first. A failure is logged and shown as an error.
        /// </summary>
        protected override async void OnResume() {
            try {
                // Required for IAB
                base.OnResume();

                // Initialize App with all services
                await TinyIoCContainer.Current.Resolve<IAppInitializer>().Initialize();
            } catch (Exception ex) {
                SystemLog.Exception(ex);
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened",
                                                                               ex.ToDisplayString());
            }
        }

        /// <summary>
        /// Displayed fires from OnPostResume. OnResume is async void and returns to Android at its
        /// first incomplete await, so Displayed can fire before Initialize has finished.
        /// </summary>
        protected override void OnPostResume() {
            base.OnPostResume();
            var displayed = Displayed;
            if (displayed != null) {
                displayed();
            }
        }

        /// <summary>
        /// Not sealed and raises no event. Back pops the current screen through IScreenNavigator,
        /// so this activity decides the navigation itself.
        /// </summary>
        public override void OnBackPressed() {
            TinyIoCContainer.Current.Resolve<IScreenNavigator>().PopScreen();
        }

   

        #endregion
        #region Method Hooking

        #endregion
        #region Event Implementations
        public event Sphere10.Framework.EventHandlerEx SyncAddressBookPressed;

        /// <summary>
        /// Internal rather than protected, so code elsewhere in the assembly can raise these events
        /// without a button click.
        /// </summary>
        internal void RaiseSyncAddressBookPressed() {
            if (SyncAddressBookPressed != null) {
                SyncAddressBookPressed();
            }
        }

        public event Sphere10.Framework.EventHandlerEx HowThisWorksPressed;

        internal void RaiseHowThisWorksPressed() {
            if (HowThisWorksPressed != null) {
                HowThisWorksPressed();
            }
        }
        /// <summary>
        /// Has no Raise method and is invoked inline from OnPostResume.
        /// </summary>
        public event Sphere10.Framework.EventHandlerEx Displayed;

        #endregion
    }
}
