/*
 * Declares one asynchronous call that yields a Location data object.
 */
using System.Threading.Tasks;
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.Processing
{
	public interface ILocationProvider
	{
		Task<Location> GetLocation();
	}
}
