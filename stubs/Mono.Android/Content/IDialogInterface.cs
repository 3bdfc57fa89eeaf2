// Stand-in for Mono.Android's dialog interfaces: a dialog to cancel, its cancel listener and a button click's arguments.
using System;

namespace Android.Content {
    public interface IDialogInterface {
        void Cancel();
    }

    public interface IDialogInterfaceOnCancelListener {
        void OnCancel(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs {
        public DialogClickEventArgs(int which) {
            Which = which;
        }

        public int Which { get; }
    }
}
