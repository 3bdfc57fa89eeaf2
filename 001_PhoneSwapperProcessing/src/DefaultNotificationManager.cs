/*
 * Records app events in Parse. Each public Notify method builds a notification object, has the
 * injected provider fill in the device and user details, maps it to a ParseObject whose class name
 * matches the event, and saves it. Which DehydrateIntoParseObject overload runs is decided at
 * compile time by the notification's static type. Each overload writes its own fields and then
 * calls DehydrateBaseUserInformation for the shared device fields. Only NotifyStartup swallows
 * failures; the upload, download and save methods let provider or save errors reach the awaiting
 * caller.
 */
using PhoneSwapper.DataObjects;
using System.Threading.Tasks;
using Parse;
using System;

namespace PhoneSwapper.Processing {

	public class DefaultNotificationManager : INotificationManager {

		private readonly IUserInformationProvider _userInformationProvider;
		
		/// <summary>
		/// The provider is not null-checked. With null, each Notify call fails at
		/// PopulateUserInformation, and that failure is silently swallowed only in NotifyStartup.
		/// </summary>
		public DefaultNotificationManager(IUserInformationProvider userInformationProvider) {
			this._userInformationProvider = userInformationProvider;
		}

		/// <summary>
		/// The returned task always completes successfully, because any exception from the
		/// provider, the mapping or SaveAsync is caught below.
		/// </summary>
		public async Task NotifyStartup() {
			try {
				var userApplicationDetails = new UserStartupNotification();
				// Get user information
				await this._userInformationProvider.PopulateUserInformation(userApplicationDetails);
				// Save to Parse.com database
				await DehydrateIntoParseObject(userApplicationDetails).SaveAsync();
			} catch (Exception ex) {
				// Swallow errors. Don't want to crash app because of notification logging server offline or something
			}
		}

		/// <summary>
		/// Unlike NotifyStartup, this has no try/catch, so a provider failure or a failed SaveAsync
		/// faults the returned task.
		/// </summary>
		public async Task NotifyUpload(SyncronizationItemType itemType, string pin) {
			var notification = new UserUploadNotification();
			notification.PIN = pin;
			notification.ItemType = itemType;
			await this._userInformationProvider.PopulateUserInformation(notification);
			await DehydrateIntoParseObject(notification).SaveAsync();			
		}

		public async Task NotifyDownload(SyncronizationItemType itemType, string pin) {
			var notification = new UserDownloadNotification();
			notification.PIN = pin;
			notification.ItemType = itemType;
			await this._userInformationProvider.PopulateUserInformation(notification);
			await DehydrateIntoParseObject(notification).SaveAsync();
		}

		public async Task NotifySaved(SyncronizationItemType itemType, string pin) {
			var notification = new UserSavedNotification();
			notification.PIN = pin;
			notification.ItemType = itemType;
			await this._userInformationProvider.PopulateUserInformation(notification);
			await DehydrateIntoParseObject(notification).SaveAsync();
		}


		#region Dehydration Logic

		protected virtual ParseObject DehydrateIntoParseObject(UserStartupNotification userStartupNotification) {
			ParseObject startupParseObject = new ParseObject("UserStartupNotification");
			DehydrateBaseUserInformation(userStartupNotification, startupParseObject);
			return startupParseObject;
		}


		protected virtual ParseObject DehydrateIntoParseObject(UserDownloadNotification userDownloadNotification) {
			var parseObject = new ParseObject("UserDownloadNotification");
			// Submitted details
			parseObject["PIN"] = userDownloadNotification.PIN;
			// The enum is stored as its integer value, so reordering or renumbering
			// SyncronizationItemType members changes what stored rows mean.
			parseObject["ItemType"] = (int)userDownloadNotification.ItemType;
			// User information
			DehydrateBaseUserInformation(userDownloadNotification, parseObject);
			return parseObject;
		}

		protected virtual ParseObject DehydrateIntoParseObject(UserUploadNotification userUploadNotification) {
			var parseObject = new ParseObject("UserUploadNotification");
			// Submitted details
			parseObject["PIN"] = userUploadNotification.PIN;
			parseObject["ItemType"] = (int)userUploadNotification.ItemType;
			// User information
			DehydrateBaseUserInformation(userUploadNotification, parseObject);
			return parseObject;
		}

		protected virtual ParseObject DehydrateIntoParseObject(UserSavedNotification userSaveNotification) {
			// Records are saved under the Parse class "UserSaveNotification", not the type's name,
			// so queries for saved events must use this name.
			var parseObject = new ParseObject("UserSaveNotification");
			// Submitted details
			parseObject["PIN"] = userSaveNotification.PIN;
			parseObject["ItemType"] = (int)userSaveNotification.ItemType;
			// User information
			DehydrateBaseUserInformation(userSaveNotification, parseObject);

			return parseObject; 
		}

		/// <summary>
		/// Writes the same eleven keys onto every notification class, so all stored event classes
		/// share these device columns. It must run after PopulateUserInformation, or the fields
		/// hold unset values.
		/// </summary>
		protected virtual void DehydrateBaseUserInformation(BaseUserInformation baseUserInformationObject , ParseObject destParseObject) {
			destParseObject["DateUTC"] = baseUserInformationObject.DateUTC;
			destParseObject["DeviceID"] = baseUserInformationObject.DeviceID;
			destParseObject["DeviceIP"] = baseUserInformationObject.DeviceIP;
			destParseObject["DeviceLanguage"] = baseUserInformationObject.DeviceLanguage;
			destParseObject["DeviceMAC"] = baseUserInformationObject.DeviceMAC;
			destParseObject["DeviceName"] = baseUserInformationObject.DeviceName;
			destParseObject["DeviceOperatingSystem"] = baseUserInformationObject.DeviceOperatingSystem;
			destParseObject["DeviceProcessorCount"] = baseUserInformationObject.DeviceProcessorCount;
			destParseObject["DeviceRegion"] = baseUserInformationObject.DeviceRegion;
			destParseObject["DeviceUserDomain"] = baseUserInformationObject.DeviceUserDomain;
			destParseObject["DeviceUserName"] = baseUserInformationObject.DeviceUserName;
		}
		#endregion

	}
}
