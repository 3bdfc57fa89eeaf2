// Stand-in for Mono.Android's [Preserve]: keeps members from the linker (nothing is linked here).
using System;

namespace Android.Runtime {
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute {
        public bool AllMembers { get; set; }
    }
}
