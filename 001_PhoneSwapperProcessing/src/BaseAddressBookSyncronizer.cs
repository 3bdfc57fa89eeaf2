/*
 * Adapts an address book store, whose reads and writes subclasses supply as synchronous abstract
 * methods, to the asynchronous IAddressBookSyncronizer calls. Each abstract call is moved onto the
 * thread pool through Task.Run. Writing pushes groups, then contacts, then memberships, and
 * finally saves, while reading collects the three collections into a new AddressBook.
 */
namespace PhoneSwapper.Processing
{
	using System;
	using System.Linq;
	using Sphere10.Framework;
	using PhoneSwapper.DataObjects;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	public abstract class BaseAddressBookSyncronizer : IAddressBookSyncronizer
	{
		/// <summary>
		/// Each stage is awaited before the next starts, so SaveChanges runs only after all three
		/// ForEachAsync passes have completed.
		/// </summary>
		public async Task SyncronizeAddressBookAsync(AddressBook addressBook)
		{
			await addressBook.ContactGroups.ForEachAsync(SyncronizeContactGroupAsync);
			await addressBook.Contacts.ForEachAsync(SyncronizeContactAsync);
			await addressBook.GroupMembership.ForEachAsync(SyncronizeMembershipAsync);
			await SaveChangesAsync();

		}

		public async Task<AddressBook> GetAddressBookAsync()
		{
			var book = new AddressBook();
		
			// ToArray runs after the await, so a lazily produced sequence is enumerated here
			// rather than inside Task.Run.
			book.Contacts = (await GetContactsAsync()).ToArray();
			book.ContactGroups = (await GetContactGroupsAsync()).ToArray();
			book.GroupMembership = (await GetMembershipsAsync()).ToArray();
			return book;
		}

		protected abstract void SyncronizeContactGroup(ContactGroup contactGroup);
		protected abstract void SyncronizeContact(Contact contact);
		protected abstract void SyncronizeMembership(ContactGroupMembership membership);
		
		protected abstract IEnumerable<Contact> GetContacts();
		protected abstract IEnumerable<ContactGroup> GetContactGroups();
		protected abstract IEnumerable<ContactGroupMembership> GetMemberships();
		protected abstract void SaveChanges();

		private async Task SyncronizeContactGroupAsync(ContactGroup contactGroup)
		{
			await Task.Run(() => SyncronizeContactGroup(contactGroup));
		}

		private async Task SyncronizeContactAsync(Contact contact)
		{
			await Task.Run(() => SyncronizeContact(contact));
		}


		private async Task SyncronizeMembershipAsync(ContactGroupMembership membership)
		{
			await Task.Run(() => SyncronizeMembership(membership));
		}

		private async Task<IEnumerable<Contact>> GetContactsAsync()
		{
			return await Task.Run(() => GetContacts());
		}

		private async Task<IEnumerable<ContactGroup>> GetContactGroupsAsync()
		{
			return await Task.Run(() => GetContactGroups());
		}

		private async Task<IEnumerable<ContactGroupMembership>> GetMembershipsAsync()
		{
			return await Task.Run(() => GetMemberships());
		}

		/// <summary>
		/// Called once per synchronization, after the group, contact and membership stages have
		/// finished.
		/// </summary>
		private async Task SaveChangesAsync()
		{
			await Task.Run(() => SaveChanges());
		}

	}
}
