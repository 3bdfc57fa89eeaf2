/*
 * Declares asynchronous calls to check for, and to request, an access pass tied to a PIN, item
 * types and an expiry.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.Processing
{
	public interface IAccessPassManager
	{
		Task<bool> HasValidAccessPass(string pin, IEnumerable<SyncronizationItemType> forItems);
		Task<bool> RequestNewAccessPass(string pin, IEnumerable<SyncronizationItemType> forItems, System.DateTime expirationDateUTC);
	}
}
