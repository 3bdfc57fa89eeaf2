// Stand-in for Sphere10.Framework's extension methods on exceptions, sequences, arrays and lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sphere10.Framework {
    public static class ExceptionExtensions {
        // The messages for a user: the exception's and its inner exceptions', one per line.
        public static string ToDisplayString(this Exception exception) {
            if (exception is AggregateException aggregate)
                return aggregate.Flatten().InnerExceptions.Select(ToDisplayString).ToDelimittedString(Environment.NewLine);
            if (exception.InnerException == null)
                return exception.Message;
            return exception.Message + Environment.NewLine + exception.InnerException.ToDisplayString();
        }
    }

    public static class EnumerableExtensions {
        public static string ToDelimittedString(this IEnumerable<string> source, string delimiter = ",") {
            return string.Join(delimiter, source);
        }

        public static bool ContainsAll<T>(this IEnumerable<T> source, IEnumerable<T> items) {
            return items.All(source.Contains);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
            foreach (var item in source)
                action(item);
        }

        // One after another: each item's task completes before the next starts.
        public static async Task ForEachAsync<T>(this IEnumerable<T> source, Func<T, Task> action) {
            foreach (var item in source)
                await action(item);
        }
    }

    public static class ArrayExtensions {
        public static T[] ConcatArrays<T>(this T[] first, params T[] second) {
            var result = new T[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }
    }

    public static class ListExtensions {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items) {
            foreach (var item in items)
                list.Add(item);
        }
    }
}
