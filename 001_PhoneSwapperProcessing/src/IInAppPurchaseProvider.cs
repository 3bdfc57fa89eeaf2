/*
 * Declares product-information prefetching and a purchase request returning a bool result.
 */
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
    public interface IInAppPurchaseProvider
    {
        Task PrefetchProductInformation();
        Task<bool> RequestUserPurchase();
    }

}
