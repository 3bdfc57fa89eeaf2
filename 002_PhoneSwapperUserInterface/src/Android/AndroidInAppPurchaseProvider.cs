/*
 * Looks up the pass's store product once and caches it. RequestUserPurchase queries the store
 * first if no prefetch has stored the product. It then lets the InAppPurchaseActivity in front run
 * the purchase and returns that result.
 */
using System;
using System.Threading.Tasks;
using PhoneSwapper.Processing;
using Sphere10.Android.Framework;

namespace PhoneSwapper.UserInterface.Android {
    /// <summary>
    /// Sells the 7-day access pass through the app store, over the InAppPurchaseActivity on screen.
    /// </summary>
    public class AndroidInAppPurchaseProvider : IInAppPurchaseProvider {
        const string AccessPassProductId = "accesspass_7day";
        readonly ApplicationEx _application;
        InAppBillingProduct _product;

        public AndroidInAppPurchaseProvider(ApplicationEx application) {
            _application = application;
        }

        public async Task PrefetchProductInformation() {
            _product = await InAppBillingService.QueryProductAsync(AccessPassProductId);
        }

        public async Task<bool> RequestUserPurchase() {
            // Any other screen in front, or none, makes the request throw before the store is
            // queried.
            var activity = _application.CurrentActivity as InAppPurchaseActivity;
            if (activity == null)
                throw new Exception("A purchase needs a purchase screen in front");
            if (_product == null)
                await PrefetchProductInformation();
            return await activity.Purchase(_product);
        }
    }
}
