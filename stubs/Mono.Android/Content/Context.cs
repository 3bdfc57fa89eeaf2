// Stand-in for Mono.Android's Android.Content.Context and ContextWrapper: what the app and its screens ask the phone for (services, contacts, resources, package, starting screens).
using System;
using System.Reflection;
using Android.App;
using Android.Content.Res;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content {
    public abstract class Context : Java.Lang.Object {
        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";

        ContentResolver _contentResolver;
        Resources _resources;

        protected Context() {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
        }

        internal Application App { get; set; }

        public virtual Context ApplicationContext => App;

        public virtual string PackageName => ActivityThread.PackageOf(AppAssembly);

        // One resolver and one set of resources per app, as Android's application context holds them.
        public virtual ContentResolver ContentResolver {
            get {
                var owner = ApplicationContext ?? this;
                return owner._contentResolver ?? (owner._contentResolver = new ContentResolver());
            }
        }

        public virtual Resources Resources {
            get {
                var owner = ApplicationContext ?? this;
                return owner._resources ?? (owner._resources = new Resources());
            }
        }

        internal Assembly AppAssembly => ActivityThread.AppAssembly ?? (ApplicationContext ?? this).GetType().Assembly;

        /// <summary>
        /// Each call builds a new manager here, where Android hands back one instance per context;
        /// only these four names are known, and any other gives null.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) {
            switch (name) {
                case ActivityService: return new ActivityManager();
                case ConnectivityService: return new ConnectivityManager();
                case InputMethodService: return new InputMethodManager();
                case LayoutInflaterService: return new LayoutInflater(this);
                default: return null;
            }
        }

        // The new screen opens after the current callback returns.
        public virtual void StartActivity(Intent intent) {
            ActivityThread.Post(() => ActivityThread.Start(intent));
        }
    }

    public class ContextWrapper : Context {
        public ContextWrapper() {
        }

        public ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
        }
    }
}
