/*
 * Shows Android alert dialogs and lets callers await the chosen button as a MessageBoxResult. Show
 * builds the dialog and wires each button to store its result and set a shared
 * ManualResetEventSlim. It then waits for that signal on a thread-pool thread. ShowInfo and
 * ShowError wrap Show with a single OK button, and ShowError logs failures instead of returning
 * them. A dialog with no buttons is cancelable, and cancelling it ends the whole process.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Sphere10.Framework;

namespace PhoneSwapper.Processing
{
    public static class MessageBox
    {
        /// <summary>
        /// Cancel listener for button-less dialogs: it finishes the activity when the context is
        /// one, then exits the process with code 0.
        /// </summary>
        public class PermanentDialogBackListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
        {
            /// <summary>
            /// Used only to finish the activity that showed the dialog; a context that is not an
            /// Activity just leads to the exit.
            /// </summary>
            private readonly Context _context;

            public PermanentDialogBackListener(Context context)
            {
                _context = context;
            }

            public void OnCancel(IDialogInterface dialog)
            {
                dialog.Cancel(); //close permanent dialog since it's modal, so don't allow to close it by clicking outside the dialog
                if (_context is Activity)
                    (_context as Activity).Finish(); //finish current activity since it has become irrelevant
                System.Environment.Exit(0); //force-quit the application
            }
        }

        /// <summary>
        /// Completes after a button handler sets the signal, or with None when a dialog with buttons
        /// is cancelled; with MessageBoxButton.None nothing sets it, so the returned task never
        /// completes.
        /// </summary>
        public static async Task<MessageBoxResult> Show(
            Context context,
            MessageBoxType messageBoxType,
            String messageBoxText,
            String caption,
            MessageBoxButton buttonType
            )
        {
            // Set by whichever button or cancel handler runs first; once set, it stays set, so a
            // second event changes nothing.
            var signal = new ManualResetEventSlim();
            // Stays None when the dialog is dismissed without a choice, because the cancel handler
            // sets only the signal.
            var result = MessageBoxResult.None;

            // Info gets the info icon; every other type, including Alert, gets the alert icon.
            var builder = new AlertDialog.Builder(context)
                .SetTitle(caption)
                .SetIcon(
                    messageBoxType == MessageBoxType.Info
                        ? global::Android.Resource.Drawable.IcDialogInfo
                        : global::Android.Resource.Drawable.IcDialogAlert
                )
                .SetMessage(messageBoxText);

            switch (buttonType)
            {
                case MessageBoxButton.OK:
                    // Labels come from the enum member name, so MessageBoxButtonText.Ok.ToString()
                    // gives the label "Ok".
                    builder.SetPositiveButton(MessageBoxButtonText.Ok.ToString(), (sender, e) =>
                    {
                        result = MessageBoxResult.OK;
                        signal.Set();
                    });
                    break;

                case MessageBoxButton.OKCancel:
                    builder.SetPositiveButton(MessageBoxButtonText.Ok.ToString(), (sender, e) =>
                    {
                        result = MessageBoxResult.OK;
                        signal.Set();
                    });
                    builder.SetNegativeButton(MessageBoxButtonText.Cancel.ToString(), (sender, e) =>
                    {
                        result = MessageBoxResult.Cancel;
                        signal.Set();
                    });
                    break;

                case MessageBoxButton.YesNo:
                // YesNoCancel shares the Yes and No buttons and adds Cancel as the neutral button.
                case MessageBoxButton.YesNoCancel:
                    builder.SetPositiveButton(MessageBoxButtonText.Yes.ToString(), (sender, e) =>
                    {
                        result = MessageBoxResult.Yes;
                        signal.Set();
                    });
                    builder.SetNegativeButton(MessageBoxButtonText.No.ToString(), (sender, e) =>
                    {
                        result = MessageBoxResult.No;
                        signal.Set();
                    });
                    if (buttonType == MessageBoxButton.YesNoCancel)
                        builder.SetNeutralButton(MessageBoxButtonText.Cancel.ToString(), (sender, e) =>
                        {
                            result = MessageBoxResult.Cancel;
                            signal.Set();
                        });
                    break;

                // No button handler and no cancel hook set the signal here, so the task from Show
                // never completes; cancelling goes through PermanentDialogBackListener.
                case MessageBoxButton.None:
                    builder.SetCancelable(true);
                    builder.SetOnCancelListener(new PermanentDialogBackListener(context));
                    break;
            }
            // All handlers are attached to the builder before the dialog is shown, so no click can
            // arrive before its handler exists.
            var dialog = builder.Show();
            // The back key or a tap outside closes a dialog with buttons without a choice.
            if (buttonType != MessageBoxButton.None)
                dialog.CancelEvent += (sender, e) => signal.Set();
            
            // Waiting on a thread-pool thread leaves the calling thread free; if the caller is the
            // UI thread, blocking it directly would stop the click handlers that set the signal
            // from ever running.
            await Task.Run(() => signal.Wait());
            // The handler writes result before calling Set, so the value read after the wait is
            // the chosen button.
            return result;
        }

        /// <summary>
        /// Same as the captioned overload, with an empty caption.
        /// </summary>
        public static Task ShowInfo(Context context
            , string messageBoxText)
        {
            return ShowInfo(context, messageBoxText, string.Empty);
        }

        public static async Task ShowInfo(Context context
            , string messageBoxText
            , string caption)
        {
            await Show(
                context,
                MessageBoxType.Info,
                messageBoxText,
                caption,
                MessageBoxButton.OK
                );
        }

        /// <summary>
        /// Declared async void, so callers cannot await the dialog; exceptions thrown by Show are
        /// caught and logged through SystemLog.
        /// </summary>
        public static async void ShowError(Context context, string caption, string error)
		{
            try
            {
                // Parameter order differs from Show: error becomes the message text and caption
                // the title.
                await Show(
                    context,
                    MessageBoxType.Alert,
                    error,
                    caption,
                    MessageBoxButton.OK
                    );
            }
            catch (Exception exception)
            {
                SystemLog.Exception(exception);
            }
		}
    }
}
