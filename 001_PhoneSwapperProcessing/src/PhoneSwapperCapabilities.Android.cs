/*
 * Answers capability requests without prompting the user: address-book access always reports
 * granted and photo-album access always reports refused.
 */
using System.Threading.Tasks;
using Android.Content;

namespace PhoneSwapper.Processing 
{
	public class AndroidPhoneSwapperCapabilities : IPhoneSwapperCapabilities 
	{
		#region IPhoneSwapperCapabilities implementation

		public async Task<bool> RequestAddressBookAuthorization ()
		{
			return true;
			    
		}

		public async Task<bool> RequestPhotoAlbumAuthorization ()
		{
			return false;
		}
		#endregion
	}
}
