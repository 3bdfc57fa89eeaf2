// Stand-in for Mono.Android's Android.Resource: the platform's public resource ids (dialog icons, screen transitions).
namespace Android {
    public sealed class Resource {
        public sealed class Animation {
            public const int FadeIn = 17432576;
            public const int FadeOut = 17432577;
            public const int SlideInLeft = 17432578;
            public const int SlideOutRight = 17432579;
        }

        public sealed class Drawable {
            public const int IcDialogAlert = 17301543;
            public const int IcDialogInfo = 17301659;
        }
    }
}
