// Stand-in for Mono.Android's Android.Content.PM.ScreenOrientation: the orientation an activity is locked to.
namespace Android.Content.PM {
    public enum ScreenOrientation {
        Nosensor = 5
    }
}
