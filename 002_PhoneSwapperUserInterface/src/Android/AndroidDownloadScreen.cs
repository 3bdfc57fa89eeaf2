/*
 * Collects a PIN for fetching contacts and serves as the view of the DownloadScreen presenter.
 * OnCreate keeps the PIN field and Next button in fields, raises PinChanged after every edit and
 * NextPressed on each click, and registers the activity with the presenter. The Pin and
 * NextButtonEnabled properties let the presenter read or set the text and enable the button. They
 * work only after OnCreate has assigned both fields.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Sphere10.Framework;
using SystemLog=Sphere10.Framework.SystemLog;
using AddressBookSyncScreen=PhoneSwapper.UserInterface.AddressBookSyncScreen;
using IScreenNavigator=PhoneSwapper.UserInterface.IScreenNavigator;

namespace PhoneSwapper.UserInterface.Android {
    [Activity(Label = "Get Contacts", ScreenOrientation = ScreenOrientation.Nosensor)]
    public class AndroidDownloadScreen : PhoneSwapper.Processing.ActivityEx, DownloadScreen.IPlatformImplementation {
        #region Fields

        private Button _nextButton;
        private TextView _pinTextView;

        #endregion
        #region Constructors

        public AndroidDownloadScreen() {
        }

        public AndroidDownloadScreen(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        #endregion
        #region State and Event Handlers

        /// <summary>
        /// Failures are written to SystemLog first and then shown through IScreenNavigator.
        /// </summary>
        protected override async void OnCreate(Bundle bundle) {
            try {
                base.OnCreate(bundle);
                // Set our view from the layout resource
                SetContentView(Resource.Layout.AndroidDownloadScreen);

                _pinTextView = FindViewById<EditText>(Resource.Id.AndroidDownloadPIN);
                // AfterTextChanged fires on every edit, including assignments through the Pin
                // setter, so setting Pin from code also raises PinChanged.
                _pinTextView.AfterTextChanged += (o, e) => RaisePinChanged();

                _nextButton = FindViewById<Button>(Resource.Id.AndroidNextButton);
                _nextButton.Click += (o, e) => RaiseNextPressed();

                // Wire up the presenter
                TinyIoCContainer.Current.Resolve<DownloadScreen>().SetView(this);
            } catch (Exception ex) {
                SystemLog.Exception(ex);
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened",
                                                                               ex.ToDisplayString());
            }
        }

        #endregion
        #region Properties

        public string Pin {
            get { return _pinTextView.Text; }
            set { _pinTextView.Text = value; }
        }

        public bool NextButtonEnabled {
            get { return _nextButton.Enabled; }
            set { _nextButton.Enabled = value; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Back only raises BackPressed, and the activity does not finish on its own.
        /// </summary>
        public sealed override void OnBackPressed() {
            RaiseBackPressedEvent();
        }

        #endregion
        #region Event Implementations

        #region PinChanged

        public event Sphere10.Framework.EventHandlerEx PinChanged;

        protected void RaisePinChanged() {
            var handler = PinChanged;
            if (handler != null) {
                handler();
            }
        }

        #endregion
        #region NextPressed

        public event Sphere10.Framework.EventHandlerEx NextPressed;

        /// <summary>
        /// The soft keyboard is hidden through the PIN field's window token before any subscriber
        /// runs, so it is already closed when they act.
        /// </summary>
        protected void RaiseNextPressed() {
            // hide the keyboard
            var imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm.HideSoftInputFromWindow(_pinTextView.WindowToken, HideSoftInputFlags.None);

            var handler = NextPressed;
            if (handler != null) {
                handler();
            }
        }

        #endregion
        #region BackPressedEvent

        public event Sphere10.Framework.EventHandlerEx BackPressed;

        protected void RaiseBackPressedEvent() {
            var backPressed = BackPressed;
            if (backPressed != null) {
                backPressed();
            }
        }
        #endregion
        /// <summary>
        /// Reports how many handlers are attached to NextPressed. It returns 0 when there are none,
        /// otherwise the invocation list length, for example 2 after two subscriptions with no
        /// removal.
        /// </summary>
        public int NextPressedListenerCount {
            get {
                return NextPressed == null ? 0 : NextPressed.GetInvocationList().Length;
            }
        }
        #endregion
    }
}
