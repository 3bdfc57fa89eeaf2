/*
 * Fills a BaseUserInformation object with a snapshot of the current device: the UTC time, an
 * identifier, the machine and user names, an OS string, the region, the language, the network
 * address, the MAC, the processor count and the coordinates. PopulateUserInformation awaits the
 * location first and then calls each virtual getter in turn, so a subclass can replace any single
 * value. Several getters catch every exception and fall back to an empty string or
 * Location.Default, so one failing source does not stop the rest from being filled. The injected
 * identifier and location provider are held in protected properties for those getters.
 */
using Android.OS;
using Parse;
using PhoneSwapper.DataObjects;
using System;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using Sphere10.Framework;
using System.Net.Http;
using Tools;
using System.Globalization;

namespace PhoneSwapper.Processing {
    public class DefaultUserInformationProvider : IUserInformationProvider {

        public DefaultUserInformationProvider(IDeviceIdentifier deviceIdentifier, ILocationProvider locationProvider) {
            DeviceIdentifier = deviceIdentifier;
            LocationProvider = locationProvider;
        }

        protected ILocationProvider LocationProvider { get; set; }
        protected IDeviceIdentifier DeviceIdentifier { get; set; }

        /// <summary>
        /// Getting the location is the only asynchronous step; its result is used only for the last
        /// two assignments.
        /// </summary>
        public async Task PopulateUserInformation(BaseUserInformation userInformationObject) {
            var location = await GetLocation();

            userInformationObject.DateUTC = GetCurrentDateTimeUTC();
            userInformationObject.DeviceID = GetDeviceID();
            userInformationObject.DeviceName = GetDeviceName();
            userInformationObject.DeviceUserName = GetDeviceUserName();
            userInformationObject.DeviceUserDomain = GetDeviceUserDomain();
            userInformationObject.DeviceOperatingSystem = GetDeviceOperatingSystem();
            userInformationObject.DeviceRegion = GetDeviceRegion();
            userInformationObject.DeviceLanguage = GetDeviceLanguage();
            userInformationObject.DeviceIP = GetDeviceIP();
            userInformationObject.DeviceMAC = GetDeviceMAC();
            userInformationObject.DeviceProcessorCount = GetDeviceProcessorCount();
            userInformationObject.Longitude = location.Longitude;
            userInformationObject.Latitude = location.Latitude;
        }

        protected virtual DateTime GetCurrentDateTimeUTC() {
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Any exception from the device identifier gives an empty string instead of propagating to
        /// PopulateUserInformation.
        /// </summary>
        protected virtual string GetDeviceID() {
            try { 
                return DeviceIdentifier.GetDeviceID();
            } catch {
                return string.Empty;
            }
        }

        protected virtual string GetDeviceName() {
            return Environment.MachineName;
        }

        protected virtual string GetDeviceUserName() {
            return Environment.UserName;
        }

        protected virtual string GetDeviceUserDomain() {
            return Environment.UserDomainName;
        }

        protected virtual string GetDeviceOperatingSystem() {
            // Joins a fixed platform name with the OS release string, so a Release value of "7.0"
            // gives "Android 7.0".
            return string.Format("{0} {1}", "Android", Build.VERSION.Release);
        }

        protected virtual string GetDeviceRegion() {
            try {
                // Gives a two-letter ISO code such as "US"; any exception gives an empty string.
                return RegionInfo.CurrentRegion.TwoLetterISORegionName;
            } catch  {
                return string.Empty;
            }
        }

        protected virtual string GetDeviceLanguage() {
            try {
                // Gives a two-letter language code such as "en"; any exception gives an empty
                // string.
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            } catch  {
                return string.Empty;
            }
        }

        protected virtual string GetDeviceIP() {
            // If GetNetworkAddress returns null, the null-conditional and coalescing operators
            // turn the result into an empty string instead of null.
            return NetworkTool.GetNetworkAddress()?.ToString() ?? string.Empty;
        }

        protected virtual string GetDeviceMAC() {
            // The value from NetworkTool is returned as it is, with no exception handling or
            // empty-string fallback.
            return NetworkTool.GetMacAddress();
        }

        protected virtual int GetDeviceProcessorCount() {
            return Environment.ProcessorCount;
        }

        /// <summary>
        /// If the location provider throws, Location.Default is returned instead, so a location
        /// failure does not abort PopulateUserInformation.
        /// </summary>
        protected virtual async Task<Location> GetLocation() {
            try {
                return await LocationProvider.GetLocation();
            } catch {
                return Location.Default;
            }
        }

    }
}
