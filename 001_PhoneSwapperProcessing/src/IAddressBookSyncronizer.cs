/*
 * Declares asynchronous calls that synchronize a given address book and fetch one.
 */
using System.Threading.Tasks;
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.Processing
{
	public interface IAddressBookSyncronizer
	{
		Task SyncronizeAddressBookAsync(AddressBook addressBook);

		Task<AddressBook> GetAddressBookAsync();
	}
}
