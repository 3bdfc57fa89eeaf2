// Stand-in for Mono.Android's AndroidEnvironment: where an exception that escapes a UI-thread callback is raised.
using System;

namespace Android.Runtime {
    public static class AndroidEnvironment {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>
        /// Handled is never read and nothing is rethrown; in Mono.Android an exception no handler
        /// marks Handled ends the app.
        /// </summary>
        internal static void Raise(Exception exception) {
            Console.Error.WriteLine("Unhandled exception on the UI thread: " + exception);
            try {
                UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(exception));
            } catch (Exception again) {
                Console.Error.WriteLine(again);
            }
        }

        internal static void Reset() {
            UnhandledExceptionRaiser = null;
        }
    }

    public class RaiseThrowableEventArgs : EventArgs {
        public RaiseThrowableEventArgs(Exception exception) {
            Exception = exception;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
}
