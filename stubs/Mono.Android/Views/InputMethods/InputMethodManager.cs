// Stand-in for Mono.Android's Android.Views.InputMethods.InputMethodManager: the soft keyboard (none shows on this phone, so nothing to hide).
using System;
using Android.OS;

namespace Android.Views.InputMethods {
    [Flags]
    public enum HideSoftInputFlags {
        None = 0
    }

    public class InputMethodManager : Java.Lang.Object {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) {
            return false;
        }
    }
}
