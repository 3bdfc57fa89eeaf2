/*
 * Device and user details, with a UTC timestamp and coordinates, shared by four notification
 * types. UserStartupNotification adds nothing. The upload, download and saved notifications each
 * declare their own PIN and ItemType, so no shared base type exposes those two.
 */
using System;

namespace PhoneSwapper.DataObjects {
    public class BaseUserInformation {
        public DateTime DateUTC { get; set; }
        public string DeviceID { get; set; }
        public string DeviceIP { get; set; }
        public string DeviceLanguage { get; set; }
        public string DeviceMAC { get; set; }
        public string DeviceName { get; set; }
        public string DeviceOperatingSystem { get; set; }
        public int DeviceProcessorCount { get; set; }
        public string DeviceRegion { get; set; }
        public string DeviceUserDomain { get; set; }
        public string DeviceUserName { get; set; }
        /// <summary>
        /// Plain doubles, so an unset position reads as 0,0, the same point Location.Default gives.
        /// </summary>
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }

    public class UserStartupNotification : BaseUserInformation {
    }

    public class UserUploadNotification : BaseUserInformation {
        public string PIN { get; set; }
        public SyncronizationItemType ItemType { get; set; }
    }

    public class UserDownloadNotification : BaseUserInformation {
        public string PIN { get; set; }
        public SyncronizationItemType ItemType { get; set; }
    }

    public class UserSavedNotification : BaseUserInformation {
        public string PIN { get; set; }
        public SyncronizationItemType ItemType { get; set; }
    }
}
