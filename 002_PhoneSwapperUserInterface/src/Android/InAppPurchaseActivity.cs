using System;
using System.Threading.Tasks;
using Android.Runtime;
using PhoneSwapper.Processing;
using Sphere10.Android.Framework;

namespace PhoneSwapper.UserInterface.Android {
    /// <summary>
    /// A screen that can sell a product: the store's purchase flow runs over this activity while it
    /// is on screen.
    /// </summary>
    public abstract class InAppPurchaseActivity : ActivityEx {
        protected InAppPurchaseActivity() {
        }

        protected InAppPurchaseActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        public Task<bool> Purchase(InAppBillingProduct product) {
            return InAppBillingService.BuyProductAsync(this, product);
        }
    }
}
