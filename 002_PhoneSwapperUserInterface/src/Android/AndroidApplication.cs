using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using Android.Net;
using Android.OS;
using Sphere10.Framework;
using PhoneSwapper.Processing;

namespace PhoneSwapper.UserInterface.Android {
	/// <summary>
	/// Application entry point: services are registered before any activity is created.
	/// </summary>
	[Application(Label = "PhoneSwappr")]
	public class AndroidApplication : ApplicationEx {
		public AndroidApplication (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
			: base (javaReference, transfer) {
		}

		public override void OnCreate() {
			base.OnCreate();
			IoCRegister.Register(this);

            // Register handler for outstanding exceptions
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
		}


        /// <summary>
        /// Only logs the exception; it does not mark it handled, so the runtime still processes it.
        /// </summary>
        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, global::Android.Runtime.RaiseThrowableEventArgs e) {
            // Not caught exceptions are handled here
            if(e.Exception != null)
                SystemLog.Exception(e.Exception);			
		}


        protected override void OnApplicationPaused() {
            
        }
		/// <summary>
		/// Runs initialization each time the app resumes; errors are logged and shown, and a
		/// failure while showing the error is logged in its place.
		/// </summary>
		protected override async void OnApplicationResumed() {
			IScreenNavigator navigator = null;
			try {
				// The navigator is resolved first so it is available to report an initializer
				// failure.
				navigator = TinyIoCContainer.Current.Resolve<IScreenNavigator>();
				await TinyIoCContainer.Current.Resolve<IAppInitializer>().Initialize();
			} catch(Exception exception) {
				SystemLog.Exception(exception);
				try {
					if(navigator != null)
						navigator.ShowError("Try restarting application", exception.ToDisplayString());
				} catch (Exception showError) {
					SystemLog.Exception(showError);
				}
			}
		}

	}
}
