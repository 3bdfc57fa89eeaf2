/*
 * Declares two awaitable permission requests, each yielding a bool for address book or photo album
 * authorization.
 */
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
  public interface IPhoneSwapperCapabilities
  {
    Task<bool> RequestAddressBookAuthorization();
    Task<bool> RequestPhotoAlbumAuthorization();
  }
}
