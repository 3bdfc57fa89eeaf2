/*
 * Logger that ignores Debug, Info and Warning messages. When Options include ErrorEnabled, it
 * saves each error to Parse as an ErrorNotification object holding the device operating system and
 * the formatted message.
 */
using System;
using Android.OS;
using PhoneSwapper.DataObjects;
using Parse;
using Sphere10.Framework;

namespace PhoneSwapper.Processing
{
    public class ParseLogger : ILogger
    {
        #region ILogger implementation

        public LogOptions Options { get; set; }

        public void Debug(string message, params object[] formatOptions)
        {
        }

        public void Info(string message, params object[] formatOptions)
        {
        }

        public void Warning(string message, params object[] formatOptions)
        {
        }

        /// <summary>
        /// Declared async void, so the caller returns before the save finishes. Any exception,
        /// including a FormatException from a format string that does not match its arguments, is
        /// swallowed by the catch.
        /// </summary>
        public async void Error(string message, params object[] formatOptions)
        {
            try {
                if (Options.HasFlag(LogOptions.ErrorEnabled)) {
                var parseObj = new global::Parse.ParseObject("ErrorNotification");
                parseObj["Device"] = GetDeviceOperatingSystem();
                parseObj["Error"] = string.Format(message, formatOptions);

                await parseObj.SaveAsync();
                }
            }
            catch {
                // ignore logging failures, these are just insurance
            }
        }

        #endregion

        #region Helpers

        protected virtual string GetDeviceOperatingSystem()
        {
            // For example, a Build.VERSION.Release of "4.4" yields "Android 4.4"; this is virtual
            // so subclasses can report differently.
            return string.Format("{0} {1}", "Android", Build.VERSION.Release);
        }
            
        #endregion

    }
}
