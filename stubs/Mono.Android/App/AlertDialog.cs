// Stand-in for Mono.Android's Android.App.AlertDialog and its Builder: a message with buttons whose handlers run on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App {
    public class AlertDialog : Dialog {
        readonly List<(string Label, int Which, EventHandler<DialogClickEventArgs> Handler)> _buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)>();

        public AlertDialog(Context context) : base(context) {
        }

        public string Message { get; private set; }

        // Positive first, then negative, then neutral.
        public IReadOnlyList<string> ButtonLabels => _buttons.OrderByDescending(b => b.Which).Select(b => b.Label).ToList();

        public void SetMessage(string message) {
            Message = message;
            if (IsShowing)
                ActivityThread.RaiseChanged();
        }

        internal void SetButton(string label, int which, EventHandler<DialogClickEventArgs> handler) {
            _buttons.RemoveAll(b => b.Which == which);
            _buttons.Add((label, which, handler));
        }

        // The button's handler runs, then the dialog goes away. Null when it has no such button.
        internal Action Pressing(string label) {
            var matches = _buttons.Where(b => b.Label == label).Concat(_buttons.Where(b => string.Equals(b.Label, label, StringComparison.OrdinalIgnoreCase)));
            if (!matches.Any())
                return null;
            var button = matches.First();
            return () => {
                try {
                    button.Handler?.Invoke(this, new DialogClickEventArgs(button.Which));
                } finally {
                    Dismiss();
                }
            };
        }

        public class Builder : Java.Lang.Object {
            readonly AlertDialog _dialog;

            public Builder(Context context) {
                _dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title) {
                _dialog.SetTitle(title);
                return this;
            }

            /// <summary>
            /// Ignores the icon; Android's builder shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) {
                return this;
            }

            public Builder SetMessage(string message) {
                _dialog.SetMessage(message);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) {
                _dialog.SetButton(text, -1, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) {
                _dialog.SetButton(text, -2, handler);
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) {
                _dialog.SetButton(text, -3, handler);
                return this;
            }

            public Builder SetCancelable(bool cancelable) {
                _dialog.SetCancelable(cancelable);
                return this;
            }

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) {
                _dialog.SetOnCancelListener(listener);
                return this;
            }

            /// <summary>
            /// Each call shows the one dialog this builder made, and builder setters change it even
            /// after it is shown; Android's builder makes a new dialog on each Show.
            /// </summary>
            public AlertDialog Show() {
                _dialog.Show();
                return _dialog;
            }
        }
    }
}
