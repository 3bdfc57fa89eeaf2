/*
 * A contact and its detail lists: phone numbers, emails, addresses, organizations, URLs and
 * events. Contact derives from AddressBookEntity and is the element type of AddressBook.Contacts.
 * Each detail class pairs one of the enums here with plain strings, and nothing in the file
 * validates or normalizes any value. The enums number their members from 0 in order, so a new
 * detail takes the first member as its type.
 */
namespace PhoneSwapper.DataObjects {
    public class Contact : AddressBookEntity {
        /// <summary>
        /// Only the six arrays start empty; every string property starts null.
        /// </summary>
        public Contact() {
            PhoneNumbers = new ContactPhoneNumber[0];
            Emails = new ContactEmail[0];
            Addresses = new ContactAddress[0];
            Organizations = new ContactOrganization[0];
            Urls = new ContactUrl[0];
            Events = new ContactEvent[0];
        }

        public string ID { get; set; }
        public string AggregateID { get; set; }
        public string ContactType { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string Notes { get; set; }
        public ContactPhoneNumber[] PhoneNumbers { get; set; }
        public ContactEmail[] Emails { get; set; }
        public ContactAddress[] Addresses { get; set; }
        public ContactOrganization[] Organizations { get; set; }
        public ContactUrl[] Urls { get; set; }
        public ContactEvent[] Events { get; set; }
    }

    public class ContactPhoneNumber {
        public ContactPhoneNumberType Type { get; set; }
        public string TypeName { get; set; }
        public string Number { get; set; }
    }

    /// <summary>
    /// Unknown is 0, so a new ContactPhoneNumber has Type Unknown. Custom is 10, and inserting a
    /// member shifts every later number.
    /// </summary>
    public enum ContactPhoneNumberType {
        Unknown,
        Home,
        Mobile,
        Work,
        Main,
        Pager,
        Fax,
        HomeFax,
        WorkFax,
        Other,
        Custom
    }

    public class ContactEmail {
        public ContactEmailType Type { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// There is no Unknown member: Home is 0, so a new ContactEmail defaults to Home.
    /// </summary>
    public enum ContactEmailType {
        Home,
        Work,
        Mobile,
        Other,
        Custom
    }

    public class ContactAddress {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public ContactAddressType Type { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Home is 0 and is the default for a new ContactAddress.
    /// </summary>
    public enum ContactAddressType {
        Home,
        Work,
        Custom
    }

    public class ContactOrganization {
        public ContactOrganizationType OrganizationType { get; set; }
        public string TypeName { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Department { get; set; }
    }

    public enum ContactOrganizationType {
        Default,
        Work,
        Custom
    }

    public class ContactUrl {
        public ContactUrlType UrlType { get; set; }
        public string CustomLabel { get; set; }
        public string URL { get; set; }
    }

    /// <summary>
    /// HomePage is 0 and is the default; Home (3) is a different member.
    /// </summary>
    public enum ContactUrlType {
        HomePage,
        Blog,
        Profile,
        Home,
        Work,
        FTP,
        Other,
        Custom
    }

    public class ContactEvent {
        public ContactEventType EventType { get; set; }
        public string EventLabel { get; set; }
        /// <summary>
        /// Kept as text, with no date type or format imposed.
        /// </summary>
        public string DateString { get; set; }
    }

    /// <summary>
    /// Birthday is 0, so a new ContactEvent defaults to it.
    /// </summary>
    public enum ContactEventType {
        Birthday,
        Anniversary,
        Other,
        Custom
    }
}
