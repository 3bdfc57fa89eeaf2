// Stand-in for the person holding the phone: launches the app, taps, types and presses keys on its UI thread, and reads the screen back as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android {
    public static class Phone {
        public static bool AirplaneMode {
            get { return ConnectivityManager.AirplaneMode; }
            set { ConnectivityManager.AirplaneMode = value; }
        }

        // Raised (on any thread) when the screen, a dialog or the HUD changes.
        public static event Action Changed {
            add { ActivityThread.Changed += value; }
            remove { ActivityThread.Changed -= value; }
        }

        public static Activity Front => ActivityThread.Front;

        public static string Screen => LabelOf(Front);

        // The dialogs on screen, topmost first.
        public static IReadOnlyList<AlertDialog> Dialogs =>
            ActivityThread.VisibleWindows().Where(w => !(w is ProgressDialog)).OfType<AlertDialog>().Reverse().ToList();

        public static ProgressDialog Hud => ActivityThread.VisibleWindows().OfType<ProgressDialog>().LastOrDefault();

        public static void Launch(Assembly app) {
            lock (ActivityThread.Sync) {
                if (ActivityThread.Looper != null)
                    throw new InvalidOperationException("An app is already running: Shutdown first");
                ActivityThread.Looper = new Looper();
            }
            Run(() => ActivityThread.Launch(app));
        }

        public static void Shutdown() {
            var looper = ActivityThread.Looper;
            if (looper != null) {
                try {
                    looper.Call(() => { ActivityThread.DestroyAll(); return 0; });
                } catch (Exception e) {
                    Console.Error.WriteLine(e);
                }
                looper.Quit();
            }
            ActivityThread.Reset();
        }

        public static void Run(Action action) {
            Run<object>(() => { action(); return null; });
        }

        public static T Run<T>(Func<T> f) {
            var looper = Ui();
            var result = looper.Call(f);
            looper.WaitIdle();
            return result;
        }

        public static void Tap(string idName) {
            Act(() => {
                var view = FindView(idName);
                return view.PerformClick;
            });
        }

        public static void Type(string idName, string text) {
            Act(() => {
                var field = FindView(idName) as EditText ?? throw new ArgumentException($"'{idName}' on {Screen} is not a text field");
                return () => { if (field.Enabled) field.Text = text; };
            });
        }

        public static void Press(string buttonLabel) {
            Act(() => {
                var top = ActivityThread.VisibleWindows().LastOrDefault() ?? throw new InvalidOperationException($"No dialog is showing on {Screen}");
                if (top is ProgressDialog || !(top is AlertDialog dialog))
                    throw new InvalidOperationException($"The HUD ({top.Title}) is on top: there is no button to press");
                return dialog.Pressing(buttonLabel)
                    ?? throw new ArgumentException($"The dialog '{dialog.Title}' has no button '{buttonLabel}'; its buttons: {Buttons(dialog)}");
            });
        }

        // Cancels a cancelable dialog on top; a non-cancelable one or the HUD keeps Back from the screen.
        public static void Back() {
            Act(() => {
                var top = ActivityThread.VisibleWindows().LastOrDefault();
                if (top != null)
                    return top.Cancelable ? top.Cancel : (Action)null;
                var front = Front ?? throw new InvalidOperationException("The launcher is showing: there is no app screen to go back from");
                return front.OnBackPressed;
            });
        }

        public static void Home() {
            Act(() => {
                if (Front == null)
                    throw new InvalidOperationException("The launcher is already showing");
                return ActivityThread.Home;
            });
        }

        public static void Open() {
            Act(() => {
                if (ActivityThread.AppInFront)
                    throw new InvalidOperationException("The app is already in front");
                return ActivityThread.Open;
            });
        }

        public static string Describe() {
            var looper = ActivityThread.Looper;
            return looper == null ? "Screen: Launcher" : looper.Call(DescribeNow);
        }

        public static bool WaitFor(string text, TimeSpan timeout) {
            return WaitFor(() => Describe().Contains(text), timeout);
        }

        public static bool WaitFor(Func<bool> condition, TimeSpan timeout) {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition()) {
                if (watch.Elapsed >= timeout)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        static Looper Ui() {
            return ActivityThread.Looper ?? throw new InvalidOperationException("The phone runs no app: Launch one first");
        }

        // On the UI thread, find checks what the person does (its exceptions reach the caller) and
        // names the app callback to run (its exceptions go to the app's raiser).
        static void Act(Func<Action> find) {
            Run(() => {
                var action = find();
                if (action != null)
                    Looper.Guard(action);
            });
        }

        static View FindView(string idName) {
            var front = Front ?? throw new InvalidOperationException("The launcher is showing: there is no app screen");
            var top = ActivityThread.VisibleWindows().LastOrDefault();
            if (top != null)
                throw new InvalidOperationException($"'{top.Title}' is on top of {Screen}: press one of its buttons or Back first");
            var views = front.Content?.Walk().Where(v => v.IdName != null).ToList() ?? new List<View>();
            return views.FirstOrDefault(v => v.IdName == idName)
                ?? throw new ArgumentException($"No view '{idName}' on {Screen}; its views: {string.Join(", ", views.Select(v => v.IdName).Distinct())}");
        }

        static string LabelOf(Activity activity) {
            return activity == null ? "Launcher" : activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label ?? activity.GetType().Name;
        }

        static string Buttons(AlertDialog dialog) {
            return string.Join(" ", dialog.ButtonLabels.Select(b => "[" + b + "]"));
        }

        static string DescribeNow() {
            var text = new StringBuilder();
            var front = Front;
            text.Append("Screen: ").AppendLine(LabelOf(front));
            if (front?.Content != null)
                DescribeView(text, front.Content);
            foreach (var window in ActivityThread.VisibleWindows()) {
                var alert = window as AlertDialog;
                var titleAndMessage = string.Join(" / ", new[] { window.Title, alert?.Message }.Where(s => !string.IsNullOrEmpty(s)));
                if (window is ProgressDialog)
                    text.Append("HUD: ").AppendLine(titleAndMessage);
                else
                    text.Append("Dialog: ").Append(titleAndMessage).Append(' ').AppendLine(Buttons(alert));
            }
            return text.ToString().TrimEnd();
        }

        // Each view that has an id: its kind, text, list rows or web address, and whether it is disabled.
        static void DescribeView(StringBuilder text, View view) {
            if (view.IdName != null) {
                text.Append("  ").Append(view.IdName).Append(" [").Append(view.Kind).Append(']');
                if (view is TextView textView)
                    text.Append(" \"").Append(textView.Text.Replace("\n", "\\n")).Append('"');
                if (view is WebView web)
                    text.Append(' ').Append(web.Url ?? "(blank)");
                if (view is ListView list)
                    text.Append(' ').Append(list.Children.Count).Append(" rows");
                if (!view.Enabled)
                    text.Append(" (disabled)");
                text.AppendLine();
            }
            if (view is ListView rows) {
                foreach (var row in rows.Children)
                    text.Append("    - ").AppendLine(string.Join(" / ", row.Walk().OfType<TextView>().Select(t => t.Text).Where(s => s.Length > 0)));
            } else if (view is ViewGroup group) {
                foreach (var child in group.Children)
                    DescribeView(text, child);
            }
        }
    }
}
