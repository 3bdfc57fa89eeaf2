/*
 * Implements IDeviceIdentifier by always returning the fixed string "-1" as the device ID.
 */
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.Processing
{
    public class BlankDeviceIdentifier : IDeviceIdentifier
    {
        public string GetDeviceID()
        {
            return "-1";
        }
    }
}
