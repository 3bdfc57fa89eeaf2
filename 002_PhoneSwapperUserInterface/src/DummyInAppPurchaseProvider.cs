/*
 * Purchase provider that never contacts a store: prefetching does nothing and completes at once,
 * and a purchase request only asks a yes/no question and returns the answer as the purchase
 * result.
 */
using System;
using System.Threading.Tasks;
using PhoneSwapper.Processing;

namespace PhoneSwapper.UserInterface
{
    public class DummyInAppPurchaseProvider : IInAppPurchaseProvider
    {
        readonly IScreenNavigator _screenNavigator;

        public DummyInAppPurchaseProvider(IScreenNavigator screenNavigator) {
            _screenNavigator = screenNavigator;
        }

        public async Task PrefetchProductInformation() {
        }

        public async Task<bool> RequestUserPurchase() {
            var doBuy = await _screenNavigator.AskYN("Do you want to buy one 7-day access pass for $2.99?");
            return doBuy;
        }
    }
}
