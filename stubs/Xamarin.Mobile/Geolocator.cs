// Stand-in for Xamarin.Mobile's Xamarin.Geolocation: a phone whose GPS is off, so a position request fails at once.
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Geolocation {
    public class Geolocator {
        public Geolocator(Context context) {
        }

        public double DesiredAccuracy { get; set; }

        public Task<Position> GetPositionAsync(int timeout, CancellationToken cancelToken) {
            return Task.FromException<Position>(new GeolocationException("GPS is off"));
        }
    }

    public class Position {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class GeolocationException : Exception {
        public GeolocationException(string message) : base(message) {
        }
    }
}
