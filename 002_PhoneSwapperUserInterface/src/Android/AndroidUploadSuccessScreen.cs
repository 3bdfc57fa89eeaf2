/*
 * Confirms an upload and displays its PIN, serving as the view of the UploadSuccessScreen
 * presenter. OnCreate stores the PIN text view, wires the info button to InformationIconPressed
 * and registers with the presenter. It then reads PIN from the ApplicationEx property bag and
 * hands it to the presenter when present. SetPin writes the text straight into the stored view.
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
    [Activity(Label = "Contacts Uploaded", ScreenOrientation = ScreenOrientation.Nosensor)]
    public class AndroidUploadSuccessScreen : Processing.ActivityEx, UploadSuccessScreen.IPlatformImplementation {
        #region Fields

        private TextView _pinTextView;

        #endregion
        #region Constructors

        public AndroidUploadSuccessScreen() {
        }

        public AndroidUploadSuccessScreen(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        #endregion
        #region State and Event Handlers

        protected override void OnCreate(Bundle bundle) {
            try {
                base.OnCreate(bundle);
                // Set our view from the layout resource
                SetContentView(Resource.Layout.AndroidUploadSuccessScreen);

                // Stored before the presenter is wired, so SetPin has a target from then on.
                _pinTextView = FindViewById<TextView>(Resource.Id.AndroidPINTextView);

                FindViewById<ImageButton>(Resource.Id.AndroidUploadInfoButton).Click += (o, e) => RaiseInformationIconPressed();
                                            

                // Wire up the presenter
                var uploadSuccessScreen = TinyIoCContainer.Current.Resolve<UploadSuccessScreen>();
                uploadSuccessScreen.SetView(this);

                // Get the payload
                var application = ApplicationContext as ApplicationEx;
                if (application == null) {
                    // Thrown inside the try, so it surfaces as the error dialog below rather than
                    // ending the app.
                    throw new Exception("ApplicationEx is required for this screen to run");
                }
                var pin = application.PropertyBag["PIN"] as string;
                // A null or empty PIN skips SetPin, leaving the layout's own text in place.
                if (!string.IsNullOrEmpty(pin)) {
                    uploadSuccessScreen.SetPin(pin);
                }
                

            } catch (Exception ex) {
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened", ex.ToDisplayString());
            }
        }

        /// <summary>
        /// Back only raises BackPressed; without a subscriber the screen stays open.
        /// </summary>
        public sealed override void OnBackPressed() {
            RaiseBackPressedEvent();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Valid only once OnCreate has assigned _pinTextView, since before that the field is null.
        /// </summary>
        public void SetPin(string pin) {
            _pinTextView.Text = pin;
        }

        #endregion
        #region Event Implementations
        public event Sphere10.Framework.EventHandlerEx InformationIconPressed;

        protected void RaiseInformationIconPressed() {
            var informationIconPressed = InformationIconPressed;
            if (informationIconPressed != null) {
                informationIconPressed();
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
