// Stand-in for Mono.Android's Resources: the phone's resources, which the contacts kinds' labels read.
namespace Android.Content.Res {
    public class Resources : Java.Lang.Object {
    }
}
