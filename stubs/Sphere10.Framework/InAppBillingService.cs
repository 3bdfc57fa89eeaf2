// Stand-in for the app store's billing service: a plain store that answers unpaid; only a test's own call to AnswerPaidInTests makes it answer paid.
using System.Threading.Tasks;

namespace Sphere10.Android.Framework {
    public class InAppBillingProduct {
        public string ProductId { get; set; }
    }

    public static class InAppBillingService {
        static volatile bool _answersPaid;

        public static void AnswerPaidInTests(bool paid) {
            _answersPaid = paid;
        }

        public static Task<InAppBillingProduct> QueryProductAsync(string productId) {
            return Task.FromResult(new InAppBillingProduct { ProductId = productId });
        }

        public static Task<bool> BuyProductAsync(global::Android.App.Activity activity, InAppBillingProduct product) {
            return Task.FromResult(_answersPaid);
        }
    }
}
