// Stand-in for Mono.Android's Android.OS.Build: this phone's build info (a real handset, not an emulator).
namespace Android.OS {
    public static class Build {
        public static string Hardware => "qcom";

        public static class VERSION {
            public static string Release => "4.4.2";
        }
    }
}
