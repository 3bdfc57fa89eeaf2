// Stand-in for Mono.Android's activity thread: the app's process on the phone, its activity stack, the windows (dialogs, HUD) over it and the launcher.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;

namespace Android.App {
    internal static class ActivityThread {
        internal const string LauncherPackage = "com.android.launcher";
        internal static readonly object Sync = new object();
        static readonly List<Activity> Stack = new List<Activity>();
        static readonly List<Dialog> Windows = new List<Dialog>();
        static readonly ConcurrentDictionary<Assembly, string> Packages = new ConcurrentDictionary<Assembly, string>();
        static Type _launcherActivity;

        internal static Looper Looper;
        internal static Assembly AppAssembly;
        internal static Application App;
        internal static bool AppInFront;
        internal static event Action Changed;

        internal static Activity Top {
            get { lock (Sync) return Stack.Count > 0 ? Stack[Stack.Count - 1] : null; }
        }

        internal static Activity Front {
            get { lock (Sync) return AppInFront ? Top : null; }
        }

        // The windows on screen, bottom to top: those of the activity in front (or of no activity).
        internal static List<Dialog> VisibleWindows() {
            lock (Sync) {
                var front = Front;
                return front == null ? new List<Dialog>() : Windows.Where(w => w.Owner == null || w.Owner == front).ToList();
            }
        }

        internal static void AddWindow(Dialog dialog) {
            lock (Sync) {
                // Android throws WindowManager.BadTokenException when a window is added for an
                // activity that is no longer running. This stub throws InvalidOperationException
                // instead, so a catch for the Android type does not see it.
                if (dialog.Owner != null && dialog.Owner.Destroyed)
                    throw new InvalidOperationException("Unable to add window: the activity " + dialog.Owner.GetType().Name + " is not running");
                if (dialog.IsShowing)
                    return;
                dialog.IsShowing = true;
                Windows.Add(dialog);
            }
            RaiseChanged();
        }

        internal static void RemoveWindow(Dialog dialog) {
            lock (Sync) {
                if (!dialog.IsShowing)
                    return;
                dialog.IsShowing = false;
                Windows.Remove(dialog);
            }
            RaiseChanged();
        }

        internal static void RaiseChanged() {
            try {
                Changed?.Invoke();
            } catch (Exception e) {
                Console.Error.WriteLine(e);
            }
        }

        internal static void Post(Action action) {
            var looper = Looper ?? throw new InvalidOperationException("The phone runs no app");
            looper.Post(_ => action(), null);
        }

        internal static string PackageOf(Assembly assembly) {
            return Packages.GetOrAdd(assembly, a => {
                using (var manifest = a.GetManifestResourceStream("AndroidManifest.xml")) {
                    return (string)(manifest == null ? null : XDocument.Load(manifest).Root.Attribute("package")) ?? a.GetName().Name;
                }
            });
        }

        // As Android starts an app: its [Application] class, then the MainLauncher activity.
        internal static void Launch(Assembly assembly) {
            AppAssembly = assembly;
            ContentResolver.CreateDatabase();
            ResourceIdManager.UpdateIdValues();
            var types = assembly.GetTypes();
            _launcherActivity = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException(assembly.GetName().Name + " has no [Activity(MainLauncher = true)]");
            var appType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(ApplicationAttribute)));
            App = appType == null
                ? new Application()
                : (Application)Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                                                        new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
            lock (Sync) AppInFront = true;
            App.OnCreate();
            App.StartActivity(new Intent(App, _launcherActivity).SetFlags(ActivityFlags.NewTask));
        }

        internal static void StartLauncherActivity() {
            Start(new Intent(App, _launcherActivity).SetFlags(ActivityFlags.NewTask));
        }

        internal static void Start(Intent intent) {
            Activity previous, existing = null;
            List<Activity> above = null, cleared = null;
            lock (Sync) {
                previous = Top;
                if (intent.Flags.HasFlag(ActivityFlags.ClearTask))
                    cleared = Enumerable.Reverse(Stack).ToList();
                if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
                    existing = Stack.LastOrDefault(a => a.GetType() == intent.ComponentType);
                // The existing instance is kept whatever its launch mode and gets no OnNewIntent.
                // Under ClearTop, Android finishes and recreates a standard-mode activity unless
                // SingleTop is also set, and calls OnNewIntent on an instance it keeps.
                if (existing != null) {
                    var index = Stack.IndexOf(existing) + 1;
                    above = Stack.Skip(index).Reverse().ToList();
                    Stack.RemoveRange(index, above.Count);
                }
            }
            if (existing != null) {
                // ClearTop: the screens above it close and it comes back, no new instance.
                above.ForEach(Pause);
                Resume(existing);
                above.ForEach(Destroy);
                RaiseChanged();
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType, true);
            activity.App = App;
            if (previous != null)
                Pause(previous);
            lock (Sync) Stack.Add(activity);
            activity.PerformCreate();
            Resume(activity);
            // ClearTask: the screens that were there close once the new one shows.
            cleared?.ForEach(Finish);
            // A NoHistory screen closes here only when another screen starts over it, and Home
            // leaves it on the stack. Android also finishes it once the user leaves it for another
            // app.
            if (previous != null && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                Finish(previous);
            RaiseChanged();
        }

        internal static void Finish(Activity activity) {
            bool wasTop;
            Activity below;
            lock (Sync) {
                var index = Stack.IndexOf(activity);
                if (index < 0)
                    return;
                wasTop = index == Stack.Count - 1;
                Stack.RemoveAt(index);
                below = Top;
            }
            Pause(activity);
            if (wasTop) {
                if (below != null)
                    Resume(below);
                else
                    lock (Sync) AppInFront = false; // the last screen closed: the launcher shows
            }
            Destroy(activity);
            RaiseChanged();
        }

        // Home: the launcher's task goes on top before the screen in front pauses.
        internal static void Home() {
            Activity top;
            lock (Sync) {
                AppInFront = false;
                top = Top;
            }
            RaiseChanged();
            if (top != null) {
                top.PerformUserLeaveHint();
                Pause(top);
            }
        }

        internal static void Open() {
            Activity top;
            lock (Sync) {
                AppInFront = true;
                top = Top;
            }
            if (top == null)
                StartLauncherActivity();
            else
                Resume(top);
            RaiseChanged();
        }

        static void Pause(Activity activity) {
            if (!activity.Resumed)
                return;
            activity.Resumed = false;
            activity.PerformPause();
        }

        /// <summary>
        /// Only OnResume and OnPostResume run here; no OnStart or OnRestart comes first, and Pause
        /// is never followed by OnStop, unlike Android's lifecycle.
        /// </summary>
        static void Resume(Activity activity) {
            lock (Sync) {
                if (!AppInFront || activity.Resumed)
                    return;
                activity.Resumed = true;
            }
            activity.PerformResume();
            activity.PerformPostResume();
        }

        // A destroyed activity's windows go with it.
        static void Destroy(Activity activity) {
            lock (Sync) {
                activity.Destroyed = true;
                foreach (var window in Windows.Where(w => w.Owner == activity).ToList()) {
                    window.IsShowing = false;
                    Windows.Remove(window);
                }
            }
            activity.PerformDestroy();
        }

        internal static void DestroyAll() {
            List<Activity> all;
            lock (Sync) {
                all = Enumerable.Reverse(Stack).ToList();
                Stack.Clear();
            }
            foreach (var activity in all) {
                Looper.Guard(() => Pause(activity));
                Looper.Guard(() => Destroy(activity));
            }
        }

        internal static void Reset() {
            lock (Sync) {
                Windows.ForEach(w => w.IsShowing = false);
                Windows.Clear();
                Stack.Clear();
                Looper = null;
                AppAssembly = null;
                App = null;
                AppInFront = false;
                _launcherActivity = null;
                Changed = null;
            }
            ConnectivityManager.AirplaneMode = false;
            AndroidEnvironment.Reset();
        }
    }
}
