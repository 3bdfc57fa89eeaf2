/*
 * Implements ILocationProvider without any lookup: GetLocation never awaits, so it completes at
 * once with Location.Default.
 */
using PhoneSwapper.DataObjects;
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
    public class BlankLocationProvider : ILocationProvider
    {
        public async Task<Location> GetLocation()
        {
            return Location.Default;
        }
    }
}
