/*
 * Longitude and latitude; Default returns a new 0,0 instance on every read.
 */
namespace PhoneSwapper.DataObjects {
    public class Location {
        public double Longitude { get; set; }
        public double Latitude { get; set; }

        public static Location Default {
            get { return new Location(); }
        }
    }
}
