// Stand-in for Mono.Android's Android.Content.ComponentName: a package and a class in it.
namespace Android.Content {
    public class ComponentName : Java.Lang.Object {
        public ComponentName(string pkg, string cls) {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }
        public string ClassName { get; }
    }
}
