/*
 * Startup sequence: it checks connectivity, initializes the backend through InitializeParse,
 * requests address-book permission, sends the startup notification and prefetches purchase product
 * data. Each step is awaited in order. A missing connection or a refused permission shows a
 * permanent error and stops the sequence, so none of the later steps run.
 */
using System;
using System.Threading.Tasks;
using PhoneSwapper.Processing;

namespace PhoneSwapper.UserInterface {
	public class AppInitializer : IAppInitializer {
		readonly IReachabilityProvider _reachabilityProvider;
        readonly IParseInitializer _parseInitializer;
        readonly IPhoneSwapperCapabilities _phoneSwapperCapabilities;
		readonly IScreenNavigator _screenNavigator;
        readonly INotificationManager _notificationManager;
		readonly IInAppPurchaseProvider _inAppPurchaseProvider;

		public AppInitializer(IReachabilityProvider reachabilityProvider, IParseInitializer parseInitializer, IPhoneSwapperCapabilities phoneSwapperCapabilities, IScreenNavigator screenNavigator, INotificationManager notificationManager, IInAppPurchaseProvider inAppPurchaseProvider) {
			_reachabilityProvider = reachabilityProvider;
			_parseInitializer = parseInitializer;
			_phoneSwapperCapabilities = phoneSwapperCapabilities;
			_screenNavigator = screenNavigator;
			_notificationManager = notificationManager;
			_inAppPurchaseProvider = inAppPurchaseProvider;
		}

		public async Task Initialize() {
			// Returning after this error leaves the backend uninitialized, no permission requested
			// and no notification sent.
			if (!_reachabilityProvider.HasInternetConnection()) {
				await _screenNavigator.ShowPermanentError("Sorry", "Phoneswappr needs an internet connection to work. Please enable internet access on this device and try again.");
				return;
			}

			await _parseInitializer.InitializeParse();
			var addressBookPermission = await _phoneSwapperCapabilities.RequestAddressBookAuthorization();
			if (!addressBookPermission) {
				await _screenNavigator.ShowPermanentError("Sorry", "Phoneswappr needs access to your contacts to work. Please grant access to your contacts in settings and try again.");
				return;
			}

			// Reached only when both checks have passed.
			await _notificationManager.NotifyStartup();
		    await _inAppPurchaseProvider.PrefetchProductInformation();
		}
	}
}
