// Stand-in for Sphere10.Framework's ExceptionTool: runs an action and swallows what it throws.
using System;

namespace Sphere10.Framework {
    public static class ExceptionTool {
        public static void ExecuteIgnoringException(Action action) {
            try {
                action();
            } catch {
            }
        }
    }
}
