// Stand-in for Mono.Android's Android.Net.Uri: a content address such as content://com.android.contacts/data/17.
namespace Android.Net {
    public class Uri {
        readonly string _text;

        Uri(string text) {
            _text = text;
        }

        public static Uri Parse(string uriString) {
            return new Uri(uriString);
        }

        public string LastPathSegment => _text.Substring(_text.LastIndexOf('/') + 1);

        public override string ToString() {
            return _text;
        }
    }
}
