// Stand-in for Mono.Android's JniHandleOwnership: how a Java handle passed to a constructor is owned.
namespace Android.Runtime {
    public enum JniHandleOwnership {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }
}
