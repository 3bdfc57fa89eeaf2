/*
 * Declares a yes/no internet check, plus a three-state enum for how the network is reached.
 */
namespace PhoneSwapper.Processing
{
  public interface IReachabilityProvider
  {
    bool HasInternetConnection();
  }

  public enum NetworkStatus
  {
    NotReachable,
    ReachableViaCarrierDataNetwork,
    ReachableViaWiFiNetwork
  }
}
