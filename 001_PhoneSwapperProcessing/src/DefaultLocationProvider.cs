/*
 * Reads the Android device position with Xamarin.Geolocation and maps its longitude and latitude
 * into a Location. If anything fails, it returns Location.Default instead.
 */
using System;
using PhoneSwapper.DataObjects;
using Xamarin.Geolocation;
using System.Threading.Tasks;
using System.Threading;
using Android.Content;

namespace PhoneSwapper.Processing
{
    public class DefaultLocationProvider : ILocationProvider
    {
        public DefaultLocationProvider(Context context)
        {
            Context = context;
        }

        protected Context Context { get; set; }

        public async Task<Location> GetLocation()
        {
            
            try
            {
                var geolocator = new Geolocator(Context) { DesiredAccuracy = 50 };
                CancellationTokenSource cts = new CancellationTokenSource();
                // The wait is capped at 10000 ms, and the token source is never cancelled, so only
                // the timeout or an error ends it early.
                Position position = await geolocator.GetPositionAsync(timeout:10000, cancelToken: cts.Token);
                return new Location()
                {
                    Longitude = position.Longitude,
                    Latitude = position.Latitude
                };
            } catch
            {
                // Any exception from creating the geolocator or reading the position is swallowed
                // here and becomes Location.Default.
                return Location.Default;
            }
       
        }


    }
}
