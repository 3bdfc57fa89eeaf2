// Stand-in for Mono.Android's [Activity] and [Application] attributes: how the app declares its screens, launcher screen and application class.
using System;
using Android.Content.PM;

namespace Android.App {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute {
        public string Label { get; set; }
    }
}
