/*
 * Persisted app settings with default values. DownloadScreen keeps the failed-logon count and the
 * lockout end here, and DownloadScreen and WelcomeScreen share the pending download's file path
 * and PIN.
 */
using System;
using System.ComponentModel;
using Sphere10.Framework;

// ReSharper disable ExplicitCallerInfoArgument

namespace PhoneSwapper.UserInterface {
    public class Settings : SettingsObject {
        public Settings() {
        }

        /// <summary>
        /// Null means no lockout is active.
        /// </summary>
        [DefaultValue(null)]
        public DateTime? DownloadLockout { get; set; }


        [DefaultValue(0)]
        public int FailedDownloadAttempts { get; set; }

        [DefaultValue(false)]
        public bool HasRated { get; set; }

        [DefaultValue(null)]
        public string PayloadPath { get; set; }

        [DefaultValue(null)]
        public string PayloadPin { get; set; }

        [DefaultValue(null)]
        public string DoublePurchasePreventionPin { get; set; }

    }
}
