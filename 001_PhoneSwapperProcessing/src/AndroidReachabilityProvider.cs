/*
 * Reports internet availability for a stored Android context; any Reachability status other than
 * NotReachable counts as connected.
 */
using Android.Content;

namespace PhoneSwapper.Processing 
{
	public class AndroidReachabilityProvider : IReachabilityProvider
	{
		public AndroidReachabilityProvider (Context context)
		{
			Context = context;
		}

		protected Context Context { get; set;}

		public bool HasInternetConnection ()
		{
			return Reachability.InternetConnectionStatus (Context) != NetworkStatus.NotReachable;
		}
	}
}
