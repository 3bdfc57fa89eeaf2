// Stand-in for Mono.Android's Android.App.Activity: a screen, its layout and its lifecycle, run by the phone's UI thread.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App {
    public class Activity : ContextWrapper {
        internal bool Resumed, Destroyed;

        public Activity() {
        }

        public Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
        }

        internal View Content { get; private set; }
        public bool IsDestroyed => Destroyed;

        protected virtual void OnCreate(Bundle savedInstanceState) {
        }

        protected virtual void OnResume() {
        }

        protected virtual void OnPostResume() {
        }

        protected virtual void OnPause() {
        }

        protected virtual void OnDestroy() {
        }

        protected virtual void OnUserLeaveHint() {
        }

        public virtual void OnBackPressed() {
            Finish();
        }

        // As on Android, the screen closes after the current callback returns.
        public virtual void Finish() {
            ActivityThread.Post(() => ActivityThread.Finish(this));
        }

        public virtual void SetContentView(int layoutResID) {
            Content = LayoutInflater.Load(this, layoutResID);
        }

        public T FindViewById<T>(int id) where T : View {
            return Content?.FindViewById<T>(id);
        }

        /// <summary>
        /// Empty in this stub; Android plays the given enter and exit animations.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) {
        }

        /// <summary>
        /// Always passes null; Android passes the saved Bundle when it recreates an activity.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);
        internal void PerformResume() => OnResume();
        internal void PerformPostResume() => OnPostResume();
        internal void PerformPause() => OnPause();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformUserLeaveHint() => OnUserLeaveHint();
    }
}
