/*
 * Launcher activity that shows only its splash theme and at once asks the navigator to push the
 * welcome screen. Because NoHistory is set, it does not stay on the back stack, and any startup
 * error is shown through the navigator.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Sphere10.Framework;
using PhoneSwapper.Processing;

namespace PhoneSwapper.UserInterface.Android {
	[Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Nosensor)]
	public class AndroidStartupScreen : ActivityEx {
		public AndroidStartupScreen() {
		}

		public AndroidStartupScreen(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer) {
		}



		protected async override void OnCreate(Bundle bundle) {
			try {
				base.OnCreate(bundle);
				TinyIoCContainer.Current.Resolve<IScreenNavigator>().PushWelcomeScreen();
			} catch(Exception exception) {
                TinyIoCContainer.Current.Resolve<IScreenNavigator>().ShowError("Something's happened", exception.ToDisplayString());
			}
		}

	}
}
