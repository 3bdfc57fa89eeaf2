// Stand-in for Sphere10.Framework's logging: the static SystemLog that passes each message to every registered logger.
using System;
using System.Collections.Generic;

namespace Sphere10.Framework {
    [Flags]
    public enum LogOptions {
        DebugEnabled = 1,
        InfoEnabled = 2,
        WarningEnabled = 4,
        ErrorEnabled = 8,
        All = DebugEnabled | InfoEnabled | WarningEnabled | ErrorEnabled
    }

    public interface ILogger {
        LogOptions Options { get; set; }
        void Debug(string message, params object[] formatOptions);
        void Info(string message, params object[] formatOptions);
        void Warning(string message, params object[] formatOptions);
        void Error(string message, params object[] formatOptions);
    }

    public static class SystemLog {
        static readonly List<ILogger> _loggers = new List<ILogger>();

        public static void RegisterLogger(ILogger logger) {
            lock (_loggers) _loggers.Add(logger);
        }

        public static void Debug(string message, params object[] args) {
            Log(logger => logger.Debug(message, args));
        }

        public static void Info(string message, params object[] args) {
            Log(logger => logger.Info(message, args));
        }

        public static void Warning(string message, params object[] args) {
            Log(logger => logger.Warning(message, args));
        }

        public static void Error(string message, params object[] args) {
            Log(logger => logger.Error(message, args));
        }

        public static void Exception(Exception exception) {
            var text = exception.ToString();
            Log(logger => logger.Error("{0}", text));
        }

        // Each logger is guarded, so one failing logger does not stop the others.
        static void Log(Action<ILogger> write) {
            ILogger[] loggers;
            lock (_loggers) loggers = _loggers.ToArray();
            foreach (var logger in loggers) {
                try {
                    write(logger);
                } catch {
                }
            }
        }
    }

    public class ConsoleLogger : ILogger {
        public LogOptions Options { get; set; } = LogOptions.All;

        public void Debug(string message, params object[] formatOptions) {
            Write(LogOptions.DebugEnabled, "Debug", message, formatOptions);
        }

        public void Info(string message, params object[] formatOptions) {
            Write(LogOptions.InfoEnabled, "Info", message, formatOptions);
        }

        public void Warning(string message, params object[] formatOptions) {
            Write(LogOptions.WarningEnabled, "Warning", message, formatOptions);
        }

        public void Error(string message, params object[] formatOptions) {
            Write(LogOptions.ErrorEnabled, "Error", message, formatOptions);
        }

        void Write(LogOptions level, string label, string message, object[] formatOptions) {
            if (!Options.HasFlag(level))
                return;
            var text = formatOptions != null && formatOptions.Length > 0 ? string.Format(message, formatOptions) : message;
            Console.Error.WriteLine("[{0}] {1}", label, text);
        }
    }
}
