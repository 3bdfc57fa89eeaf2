// Stand-in for Mono.Android's Android.Webkit.WebView: keeps the address it was asked to load (no renderer).
using Android.Content;
using Android.Views;

namespace Android.Webkit {
    public class WebView : View {
        public WebView(Context context) : base(context) {
        }

        public string Url { get; private set; }

        public void LoadUrl(string url) {
            Url = url;
        }
    }
}
