// Stand-in for Mono.Android's Android.App.Dialog: a window over the activity that shows it, until dismissed or cancelled.
using System;
using Android.Content;

namespace Android.App {
    public class Dialog : Java.Lang.Object, IDialogInterface {
        IDialogInterfaceOnCancelListener _cancelListener;
        bool _cancelled;

        public Dialog(Context context) {
            Owner = context as Activity;
        }

        internal Activity Owner { get; }
        public string Title { get; private set; }
        public bool IsShowing { get; internal set; }
        public bool Cancelable { get; private set; } = true;

        public void SetTitle(string title) {
            Title = title;
            if (IsShowing)
                ActivityThread.RaiseChanged();
        }

        public void SetCancelable(bool cancelable) {
            Cancelable = cancelable;
        }

        public event EventHandler CancelEvent;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) {
            _cancelListener = listener;
        }

        public void Show() {
            ActivityThread.AddWindow(this);
        }

        public void Dismiss() {
            ActivityThread.RemoveWindow(this);
        }

        /// <summary>
        /// After one cancel, a later Cancel here does nothing even if the dialog was shown again,
        /// while Android's show() clears the cancelled state so the dialog can be cancelled again.
        /// </summary>
        public void Cancel() {
            if (_cancelled)
                return;
            _cancelled = true;
            Dismiss();
            _cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
