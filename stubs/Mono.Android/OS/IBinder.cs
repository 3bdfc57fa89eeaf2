// Stand-in for Mono.Android's Android.OS.IBinder: the token of a view's window.
namespace Android.OS {
    public interface IBinder {
    }

    public class Binder : Java.Lang.Object, IBinder {
    }
}
