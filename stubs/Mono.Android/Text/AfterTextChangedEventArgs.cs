// Stand-in for Mono.Android's Android.Text.AfterTextChangedEventArgs: a text view's text has changed.
using System;

namespace Android.Text {
    public class AfterTextChangedEventArgs : EventArgs {
    }
}
