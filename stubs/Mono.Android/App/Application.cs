// Stand-in for Mono.Android's Android.App.Application: the app's process-wide context, created by the phone before any screen.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App {
    public class Application : ContextWrapper {
        public Application() {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate() {
        }
    }
}
