/*
 * An address book as a SyncronizationItem whose ItemType is always AddressBook, holding contacts,
 * groups and group memberships. The constructor starts all three arrays empty rather than null.
 * AddressBookEntity and ContactGroupMembership declare no members.
 */
namespace PhoneSwapper.DataObjects {
    public class AddressBook : SyncronizationItem {
        public AddressBook() {
            Contacts = new Contact[0];
            ContactGroups = new ContactGroup[0];
            GroupMembership = new ContactGroupMembership[0];
        }

        public override SyncronizationItemType ItemType {
            get { return SyncronizationItemType.AddressBook; }
        }

        public Contact[] Contacts { get; set; }
        public ContactGroup[] ContactGroups { get; set; }
        public ContactGroupMembership[] GroupMembership { get; set; }
    }

    public abstract class AddressBookEntity {
    }

    public class ContactGroup {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class ContactGroupMembership {
    }
}
