// Stand-in for Mono.Android's Android.App.ActivityManager: the running tasks, the top one being the app's or the launcher's.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App {
    public class ActivityManager : Java.Lang.Object {
        public IList<RunningTaskInfo> GetRunningTasks(int maxNum) {
            var tasks = new List<RunningTaskInfo>();
            lock (ActivityThread.Sync) {
                var top = ActivityThread.Top;
                var app = new RunningTaskInfo { TopActivity = new ComponentName(ActivityThread.PackageOf(ActivityThread.AppAssembly), top?.GetType().FullName) };
                // The launcher name is fixed here; Android reports the launcher the phone actually
                // runs.
                var launcher = new RunningTaskInfo { TopActivity = new ComponentName(ActivityThread.LauncherPackage, "com.android.launcher2.Launcher") };
                if (ActivityThread.AppInFront)
                    tasks.Add(app);
                tasks.Add(launcher);
                if (!ActivityThread.AppInFront && top != null)
                    tasks.Add(app);
            }
            return tasks.Take(maxNum).ToList();
        }

        public class RunningTaskInfo : Java.Lang.Object {
            public ComponentName TopActivity { get; set; }
        }
    }
}
