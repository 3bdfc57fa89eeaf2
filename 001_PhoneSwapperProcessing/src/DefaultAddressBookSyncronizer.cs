/*
 * Fills the BaseAddressBookSyncronizer hooks with an IAddressBookDataSource. Contacts are read
 * from the data source, while groups and memberships are reported as empty. Incoming items are
 * inserted into the source, and SaveChanges commits them with Save.
 */
using System.Collections.Generic;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Processing;

namespace PhoneSwapper.Processing
{
    public class DefaultAddressBookSyncronizer : BaseAddressBookSyncronizer
    {
       
        public DefaultAddressBookSyncronizer(IAddressBookDataSource dataSource)
        {
            DataSource = dataSource;
        }

        protected IAddressBookDataSource DataSource { get; set; }

        protected override void SyncronizeContactGroup(ContactGroup contactGroup)
        {
            // Groups are matched only by name, so a group whose name already exists is skipped
            // rather than inserted twice.
            if (!DataSource.ContainsGroupByName(contactGroup.Name))
                DataSource.InsertContactGroup(contactGroup);
        }

        protected override void SyncronizeContact(Contact contact)
        {
            // Contacts and memberships are inserted without any duplicate check.
            DataSource.InsertContact(contact);
        }

        protected override void SyncronizeMembership(ContactGroupMembership membership)
        {
            DataSource.InsertMembership(membership);
        }

        protected override IEnumerable<Contact> GetContacts()
        {
            return DataSource.GetAllContacts();
        }

        protected override IEnumerable<ContactGroup> GetContactGroups()
        {
            // This side offers no groups or memberships; only contacts come from the data source.
            return new ContactGroup[0];
        }

        protected override IEnumerable<ContactGroupMembership> GetMemberships()
        {
            return new ContactGroupMembership[0];
        }


        protected override void SaveChanges()
        {
            DataSource.Save();
        }
    }
}
