/*
 * Screen controller that wires its view's events itself rather than through Presenter. A refresh
 * requests address-book permission and looks up the available items, showing the download button
 * when an address book is among them. Download fetches that item and merges it into the device.
 * Upload reads the device address book and sends it. Each operation shows a HUD, and any failure
 * hides it, is logged and is shown as an error.
 */
using System.Linq;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Processing;
using Sphere10.Framework;

namespace PhoneSwapper.UserInterface {
	public class PrototypeScreen {
		public IPlatformImplementation View { get; set; }

		protected ISyncronizationManager SyncronizationManager { get; set; }
        protected IScreenNavigator ScreenNavigator { get; set; }
		protected IPhoneSwapperCapabilities Capabilities { get; set; }
		/// <summary>
		/// Filled by ScreenRefreshed and read by DownloadButtonPressed, so a download depends on a
		/// refresh having completed.
		/// </summary>
		protected SyncronizationItemDescription[] AvailableItems { get; set; }

		public PrototypeScreen(IPlatformImplementation view, IScreenNavigator screenNavigator, ISyncronizationManager syncronizationManager, IPhoneSwapperCapabilities capabilities) {
			SetScreen(view);
			SyncronizationManager = syncronizationManager;
			Capabilities = capabilities;
		    ScreenNavigator = screenNavigator;
		}

		/// <summary>
		/// Each call subscribes the handlers to the given view; calling it twice with the same view
		/// makes each handler run twice.
		/// </summary>
		public void SetScreen(IPlatformImplementation screen) {
			View = screen;
			screen.ScreenRefreshed += ScreenRefreshed;
			screen.DownloadPressed += DownloadButtonPressed;
			screen.UploadPressed += UploadButtonPressed;
		}

		async void ScreenRefreshed(IPlatformImplementation arg) {
			var hasAddressBookPermission = await Capabilities.RequestAddressBookAuthorization();
			if (!hasAddressBookPermission) {
				// Without permission the download button is hidden and no lookup is made.
				View.DownloadButtonVisible = false;
				return;
			}

			try {
				View.ShowHUD("Searching", string.Empty);
				AvailableItems = (await SyncronizationManager.GetAvailableSyncronizationItems()).ToArray();
				// The button is only turned on here; a refresh that finds no address book leaves
				// its visibility unchanged.
				if (AvailableItems.Any(item => item.ItemType == SyncronizationItemType.AddressBook))
					View.DownloadButtonVisible = true;
				View.HideHUD();
			}
			catch (System.Exception ex) {
				View.HideHUD();
				SystemLog.Exception(ex);
				ScreenNavigator.ShowError("Something went wrong", ex.ToDisplayString());
			}
		}

		async void DownloadButtonPressed(IPlatformImplementation arg) {
			try {
				View.ShowHUD("Downloading", "contacting server");
				// Takes the first available address book, and throws if there is none.
				// The catch block turns that into an error message.
				var chosenItem = AvailableItems.First(availableItem => availableItem.ItemType == SyncronizationItemType.AddressBook);
				View.ChangeHUDText("Downloading", "downloading address book");
				var item = await SyncronizationManager.DownloadSyncronizationItem(chosenItem);
				View.ChangeHUDText("Downloading", "merging address book");
				await SyncronizationManager.SyncronizeWithDevice(item);
				View.HideHUD();
			}
			catch (System.Exception ex) {
				View.HideHUD();
				SystemLog.Exception(ex);
				ScreenNavigator.ShowError("Something went wrong", ex.ToDisplayString());
			}
		}

		async void UploadButtonPressed(IPlatformImplementation arg) {
			try {
				View.ShowHUD("Uploading", "retrieving address book");
				var item = await SyncronizationManager.GetSyncronizationItemFromDevice(SyncronizationItemType.AddressBook);
				View.ChangeHUDText("Uploading", "uploading address book");
				await SyncronizationManager.UploadSyncronizationItem(item);
				View.HideHUD();
			}
			catch (System.Exception ex) {
				View.HideHUD();
				SystemLog.Exception(ex);
				ScreenNavigator.ShowError("Something went wrong", ex.ToDisplayString());
			}
		}

		public interface IPlatformImplementation {
			void ShowHUD(string title, string detail);
			void ChangeHUDText(string title, string detail);
			void HideHUD();
			bool DownloadButtonVisible { get; set; }

			event EventHandlerEx<IPlatformImplementation> ScreenRefreshed;
			event EventHandlerEx<IPlatformImplementation> DownloadPressed;
			event EventHandlerEx<IPlatformImplementation> UploadPressed;
		}
	}
}
