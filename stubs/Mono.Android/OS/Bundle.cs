// Stand-in for Mono.Android's Android.OS.Bundle: the saved state an activity is created with (always none here).
namespace Android.OS {
    public sealed class Bundle : Java.Lang.Object {
    }
}
