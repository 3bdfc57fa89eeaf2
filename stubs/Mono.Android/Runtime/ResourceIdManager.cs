// Stand-in for Mono.Android's ResourceIdManager: once, hands the app's resource ids to its libraries (the app's Resource.UpdateIdValues).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Android.Runtime {
    public static class ResourceIdManager {
        static int _done;

        // The Resource classes' static constructors call this again while it runs: the flag is set first.
        public static void UpdateIdValues() {
            if (Volatile.Read(ref _done) == 1)
                return;
            var update = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !a.GetName().Name.StartsWith("System.") && !a.GetName().Name.StartsWith("Microsoft."))
                .SelectMany(TypesOf)
                .Where(t => t.Name == "Resource")
                .Select(t => t.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null))
                .FirstOrDefault(m => m != null);
            if (update == null || Interlocked.Exchange(ref _done, 1) == 1)
                return;
            update.Invoke(null, null);
        }

        static IEnumerable<Type> TypesOf(Assembly assembly) {
            try {
                return assembly.GetTypes();
            } catch (ReflectionTypeLoadException e) {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
