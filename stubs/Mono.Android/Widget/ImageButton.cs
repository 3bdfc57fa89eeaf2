// Stand-in for Mono.Android's Android.Widget.ImageView and ImageButton: a picture, and a picture that can be tapped.
using Android.Content;
using Android.Views;

namespace Android.Widget {
    public class ImageView : View {
        public ImageView(Context context) : base(context) {
        }
    }

    public class ImageButton : ImageView {
        public ImageButton(Context context) : base(context) {
        }
    }
}
