// Stand-in for Sphere10.Framework's TypeSwitch: runs the first case whose type the object is, else the default.
using System;

namespace Sphere10.Framework {
    public static class TypeSwitch {
        public class CaseInfo {
            public Type Target;
            public Action<object> Action;
        }

        public static void Do(object source, params CaseInfo[] cases) {
            var type = source.GetType();
            foreach (var entry in cases) {
                if (entry.Target == null || entry.Target.IsAssignableFrom(type)) {
                    entry.Action(source);
                    return;
                }
            }
        }

        public static CaseInfo Case<T>(Action<T> action) {
            return new CaseInfo { Target = typeof(T), Action = x => action((T)x) };
        }

        public static CaseInfo Default(Action action) {
            return new CaseInfo { Action = x => action() };
        }
    }
}
