/*
 * Implements IDeviceIdentifier by returning an empty string as the device ID.
 */
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.Processing
{
    public class DefaultDeviceIdentifier : IDeviceIdentifier
    {
        public string GetDeviceID()
        {
            return string.Empty;
        }
    }
}
