/*
 * Declares a single call that returns the device's identifier as a string.
 */
namespace PhoneSwapper.Processing
{
	public interface IDeviceIdentifier
	{
		string GetDeviceID();
	}
}
