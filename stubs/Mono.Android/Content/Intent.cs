// Stand-in for Mono.Android's Android.Content.Intent: which screen to open, and how (ClearTop, ClearTask, NewTask).
using System;

namespace Android.Content {
    [Flags]
    public enum ActivityFlags {
        ClearTask = 0x00008000,
        ClearTop = 0x04000000,
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object {
        public Intent(Context packageContext, Type type) {
            ComponentType = type;
        }

        internal Type ComponentType { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags) {
            Flags = flags;
            return this;
        }
    }
}
