// Stand-in for Mono.Android's Android.App.ProgressDialog: the spinner (HUD) shown while the app works; Back does not close it.
using Android.Content;

namespace Android.App {
    public enum ProgressDialogStyle {
        Spinner = 0
    }

    public class ProgressDialog : AlertDialog {
        public ProgressDialog(Context context) : base(context) {
        }

        // As Android's show(context, title, message): not cancelable.
        public static ProgressDialog Show(Context context, string title, string message) {
            var dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetCancelable(false);
            dialog.Show();
            return dialog;
        }

        public void SetProgressStyle(ProgressDialogStyle style) {
        }
    }
}
