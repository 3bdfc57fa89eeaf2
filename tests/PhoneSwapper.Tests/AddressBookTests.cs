/*
 * Checks that contacts pushed to the phone through TestSupport.PhoneSyncronizer come back with
 * every part intact, that each contact-part type enum is stored as an Android type code and label
 * and maps back again, and that raw contacts sharing a contact_id read back as one contact. Each
 * test starts from the storage folder that TestSupport.FreshPhone returns, fetched in the
 * constructor that xUnit runs anew for every test. WriteAndRead writes a whole address book and
 * reads the whole one back. Sql and Stored open the contacts2.db SQLite file under that folder, to
 * check raw rows or to rewrite them the way Android's own provider would. TypeOf, Label and Show
 * turn "Type:Label" strings into inputs, and readings into text that can be compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Microsoft.Data.Sqlite;
using PhoneSwapper.DataObjects;
using PhoneSwapper.Processing;
using Xunit;
using Kinds = Android.Provider.ContactsContract.CommonDataKinds;

namespace PhoneSwapper.Tests {
    // The phone's address book, written and read through the app's syncronizer and data source.
    public class AddressBookTests {
        /// <summary>
        /// Root of the phone's app storage; Sql finds the contacts database at a fixed path beneath
        /// it.
        /// </summary>
        readonly string _storage;

        public AddressBookTests() {
            // xUnit builds a new instance for each test, so every test gets its own FreshPhone
            // call before its body runs.
            _storage = TestSupport.FreshPhone();
        }

        /// <summary>
        /// The read covers the whole address book, not only the contacts just written, so the
        /// counts that callers assert hold only because each test starts from FreshPhone.
        /// </summary>
        static async Task<Contact[]> WriteAndRead(params Contact[] contacts) {
            await TestSupport.PhoneSyncronizer().SyncronizeAddressBookAsync(new AddressBook { Contacts = contacts });
            return (await TestSupport.PhoneSyncronizer().GetAddressBookAsync()).Contacts;
        }

        // Runs SQL on the phone's contacts database (?1, ?2... take the args).
        object Sql(string sql, params object[] args) {
            // Pooling=False makes disposing the connection close the database file instead of
            // keeping it in Microsoft.Data.Sqlite's pool, so no handle on the file outlives this
            // call.
            using (var database = new SqliteConnection("Pooling=False;Data Source=" + Path.Combine(_storage, "com.android.providers.contacts/databases/contacts2.db")))
            using (var command = database.CreateCommand()) {
                database.Open();
                command.CommandText = sql;
                // args[0] binds ?1, args[1] binds ?2 and so on, following SQLite's numbered
                // parameter syntax.
                for (var i = 0; i < args.Length; i++)
                    command.Parameters.AddWithValue("?" + (i + 1), args[i]);
                // ExecuteScalar gives the first column of the first row, or null when the
                // statement returns no rows; the UPDATE calls get that null and ignore it.
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public async Task EachPartComesBackAndRawContactsMergeByAggregate() {
            // This contact fills every part, and its second number uses the Custom type with the
            // label "Boat" to check how custom labels travel.
            var ada = new Contact {
                Prefix = "Lady", FirstName = "Ada", MiddleName = "King", LastName = "Lovelace", Suffix = "II", Notes = "Notes",
                PhoneNumbers = new[] {
                    new ContactPhoneNumber { Type = ContactPhoneNumberType.Mobile, Number = "555-0100" },
                    new ContactPhoneNumber { Type = ContactPhoneNumberType.Custom, TypeName = "Boat", Number = "555-0101" }
                },
                Emails = new[] { new ContactEmail { Type = ContactEmailType.Work, Email = "ada@x.org" } },
                Addresses = new[] { new ContactAddress { Type = ContactAddressType.Home, Street = "1 Main St", City = "London", State = "LDN", Zip = "SW1Y", Country = "UK" } },
                Organizations = new[] { new ContactOrganization { OrganizationType = ContactOrganizationType.Default, Name = "Engines", Title = "Countess", Department = "Maths" } },
                Urls = new[] { new ContactUrl { UrlType = ContactUrlType.HomePage, URL = "ada.org" } },
                Events = new[] { new ContactEvent { EventType = ContactEventType.Birthday, DateString = "1815-12-10" } }
            };
            // This number sets no Type, so it goes out with the enum's default value.
            var charles = new Contact { FirstName = "Charles", LastName = "Babbage", PhoneNumbers = new[] { new ContactPhoneNumber { Number = "555-0200" } } };

            var read = await WriteAndRead(ada, charles);

            Assert.Equal(2, read.Length);
            var a = read.Single(c => c.FirstName == "Ada");
            var (email, address, org, url, day) = (a.Emails.Single(), a.Addresses.Single(), a.Organizations.Single(), a.Urls.Single(), a.Events.Single());
            Assert.Equal("Lady Ada King Lovelace II: Notes", $"{a.Prefix} {a.FirstName} {a.MiddleName} {a.LastName} {a.Suffix}: {a.Notes}");
            // The Custom number reads back as Unknown with its label kept; Show adds ":label" only
            // when TypeName is non-null, giving "Mobile 555-0100, Unknown 555-0101:Boat".
            Assert.Equal("Mobile 555-0100, Unknown 555-0101:Boat", Show(a.PhoneNumbers, p => p.Type + " " + p.Number, p => p.TypeName));
            Assert.Equal("Work ada@x.org | Home 1 Main St, London, LDN, SW1Y, UK | Default Engines, Countess, Maths | HomePage ada.org | Birthday 1815-12-10",
                $"{email.Type} {email.Email} | {address.Type} {address.Street}, {address.City}, {address.State}, {address.Zip}, {address.Country} | "
                + $"{org.OrganizationType} {org.Name}, {org.Title}, {org.Department} | {url.UrlType} {url.URL} | {day.EventType} {day.DateString}");
            var c2 = read.Single(c => c.FirstName == "Charles");
            Assert.Equal("Babbage 555-0200", c2.LastName + " " + c2.PhoneNumbers.Single().Number);

            // Android's aggregator joins Charles's raw contact to Ada's contact: they read back as one.
            Sql("UPDATE raw_contacts SET contact_id = (SELECT contact_id FROM raw_contacts WHERE _id = ?1) WHERE _id = ?2", a.ID, c2.ID);
            // The SQL uses each read contact's ID as its raw_contacts _id; after the update both
            // raw contacts share Ada's contact_id, so the next read yields a single contact.
            var merged = Assert.Single((await TestSupport.PhoneSyncronizer().GetAddressBookAsync()).Contacts);
            // The merged contact carries Ada's name, not Charles's.
            Assert.Equal("Ada Lovelace", merged.FirstName + " " + merged.LastName);
            // The numbers are sorted before comparing, so the order of rows across the two raw
            // contacts is not part of the check.
            Assert.Equal(new[] { "555-0100", "555-0101", "555-0200" }, merged.PhoneNumbers.Select(p => p.Number).OrderBy(n => n));
        }

        [Fact]
        public async Task MoreContactsThanOneBatchAreAllSavedWithTheirOwnRows() {
            // Twenty contacts, each with its own name and number, so a data row attached to the
            // wrong raw contact shows up as a mismatch below.
            var contacts = Enumerable.Range(1, 20).Select(i => new Contact {
                FirstName = "First" + i, LastName = "Last" + i,
                PhoneNumbers = new[] { new ContactPhoneNumber { Number = "555-" + i } }
            }).ToArray();

            var read = await WriteAndRead(contacts);

            Assert.Equal(20, read.Length);
            foreach (var i in Enumerable.Range(1, 20)) {
                // Assert.Single with a predicate fails on zero matches and on two, so a lost or
                // duplicated contact is caught for each index.
                var contact = Assert.Single(read, c => c.FirstName == "First" + i);
                Assert.Equal("Last" + i, contact.LastName);
                Assert.Equal("555-" + i, Assert.Single(contact.PhoneNumbers).Number);
            }
        }

        [Fact]
        public async Task AnEmptyPhoneHasNoContacts() {
            // Assert.Empty also fails on null, so a fresh phone must give an empty, non-null
            // Contacts collection.
            Assert.Empty((await TestSupport.PhoneSyncronizer().GetAddressBookAsync()).Contacts);
        }

        // Each kind: the types written, the type (and label) stored on the phone, the type (and label) read back.
        [Fact]
        public async Task TypesMapToAndroidKindsAndBack() {
            // Each string is "Type" or "Type:Label": "Custom:Boat" gives type Custom with label
            // "Boat", "Home" gives Home with a null label, and a bare "Custom" gives Custom with
            // no label.
            var contact = new Contact {
                PhoneNumbers = new[] { "Home", "HomeFax", "Main", "Mobile", "Fax", "Pager", "Work", "WorkFax", "Other", "Custom:Boat", "Unknown" }
                    .Select(t => new ContactPhoneNumber { Type = TypeOf<ContactPhoneNumberType>(t), TypeName = Label(t), Number = "1" }).ToArray(),
                Emails = new[] { "Home", "Work", "Other", "Mobile", "Custom:Pals" }
                    .Select(t => new ContactEmail { Type = TypeOf<ContactEmailType>(t), Name = Label(t), Email = "a@b.c" }).ToArray(),
                Urls = new[] { "HomePage", "Blog", "Profile", "Home", "Work", "FTP", "Other", "Custom:Shop", "Custom" }
                    .Select(t => new ContactUrl { UrlType = TypeOf<ContactUrlType>(t), CustomLabel = Label(t), URL = "u" }).ToArray(),
                Events = new[] { "Birthday", "Anniversary", "Other", "Custom:Wedding", "Custom" }
                    .Select(t => new ContactEvent { EventType = TypeOf<ContactEventType>(t), EventLabel = Label(t), DateString = "2000-01-01" }).ToArray(),
                Organizations = new[] { "Default", "Work", "Custom:Club" }
                    .Select(t => new ContactOrganization { OrganizationType = TypeOf<ContactOrganizationType>(t), TypeName = Label(t), Name = "O" }).ToArray(),
                Addresses = new[] { "Home", "Work", "Custom:Other", "Custom:Cottage", "Custom" }
                    .Select(t => new ContactAddress { Type = TypeOf<ContactAddressType>(t), Name = Label(t), City = "C" }).ToArray()
            };

            var read = Assert.Single(await WriteAndRead(contact));

            // Eleven phone rows come back in write order. Custom:Boat and Unknown are both stored
            // with type 0, the unlabelled one with the label "Custom", and the read turns both
            // into Unknown with their labels.
            Assert.Equal("1, 5, 12, 2, 13, 6, 3, 4, 7, 0:Boat, 0:Custom", Stored(Kinds.Phone.ContentItemType));
            Assert.Equal("Home, HomeFax, Main, Mobile, Fax, Pager, Work, WorkFax, Other, Unknown:Boat, Unknown:Custom", Show(read.PhoneNumbers, p => p.Type, p => p.TypeName));
            Assert.Equal("1, 2, 3, 4, 0:Pals", Stored(Kinds.Email.ContentItemType));
            Assert.Equal("Home, Work, Other, Mobile, Custom:Pals", Show(read.Emails, e => e.Type, e => e.Name));
            // A bare Custom URL is stored as 0 with the label "Other" and reads back as
            // Custom:Other.
            Assert.Equal("1, 2, 3, 4, 5, 6, 7, 0:Shop, 0:Other", Stored(Kinds.Website.ContentItemType));
            Assert.Equal("HomePage, Blog, Profile, Home, Work, FTP, Other, Custom:Shop, Custom:Other", Show(read.Urls, u => u.UrlType, u => u.CustomLabel));
            // Birthday, Anniversary and Other are stored as 3, 1 and 2, and a Custom event without
            // a label gets the label "Other Event".
            Assert.Equal("3, 1, 2, 0:Wedding, 0:Other Event", Stored(Kinds.Event.ContentItemType));
            Assert.Equal("Birthday, Anniversary, Other, Custom:Wedding, Custom:Other Event", Show(read.Events, e => e.EventType, e => e.EventLabel));
            // Default and Work organizations both store the label "Work" and read it back as
            // TypeName, though no label was written.
            Assert.Equal("1:Work, 2:Work, 0:Club", Stored(Kinds.Organization.ContentItemType));
            Assert.Equal("Default:Work, Work:Work, Custom:Club", Show(read.Organizations, o => o.OrganizationType, o => o.TypeName));
            // Custom:Other and a bare Custom address both end up as 0:Other; Home and Work read
            // back with their type name as the label, though none was written.
            Assert.Equal("1, 2, 3, 0:Cottage, 0:Other", Stored(Kinds.StructuredPostal.ContentItemType));
            Assert.Equal("Home:Home, Work:Work, Custom:Other, Custom:Cottage, Custom:Other", Show(read.Addresses, a => a.Type, a => a.Name));
        }

        [Fact]
        public async Task AContactFoundByNameComesWithAllItsRows() {
            await WriteAndRead(new Contact { FirstName = "Ada", LastName = "Lovelace", PhoneNumbers = new[] { new ContactPhoneNumber { Number = "555-0100" } } });
            // Android's provider keeps a name row's display name in data1.
            Sql("UPDATE data SET data1 = 'Ada Lovelace' WHERE mimetype = ?1", Kinds.StructuredName.ContentItemType);
            // The data source is built directly on a new Activity, without going through the
            // syncronizer.
            var addressBook = new AndroidAddressBookDataSource(new Activity());

            // Only the name row's data1 was set to "Ada Lovelace", yet the contact found also
            // carries its phone row; a name that matches nothing gives an empty result, not an
            // error.
            var ada = Assert.Single(addressBook.GetContactByName("Ada Lovelace"));
            Assert.Equal("Lovelace 555-0100", ada.LastName + " " + ada.PhoneNumbers.Single().Number);
            Assert.Empty(addressBook.GetContactByName("Charles Babbage"));
        }

        [Fact]
        public void NamesAreSpacedAndTimesAreOnTheTwentyFourHourClock() {
            var addressBook = new AndroidAddressBookDataSource(new Activity());
            // A null middle name is dropped together with its space, so no double space is left.
            Assert.Equal("Ada King Lovelace", addressBook.FormatContactName("Ada", "King", "Lovelace"));
            Assert.Equal("Ada Lovelace", addressBook.FormatContactName("Ada", null, "Lovelace"));
            // The formatted time has a leading space, milliseconds and a 24-hour hour, so 2:30:05
            // PM becomes 14:30:05.000.
            Assert.Equal(" 1815-12-10 14:30:05.000", addressBook.FormatDateTimeString(new DateTime(1815, 12, 10, 14, 30, 5)));
        }

        static T TypeOf<T>(string typeAndLabel) where T : struct {
            // Enum.Parse<T> is case-sensitive and throws ArgumentException for a name that T
            // lacks, so a typo in a test string fails the test while its input is being built.
            return Enum.Parse<T>(typeAndLabel.Split(':')[0]);
        }

        static string Label(string typeAndLabel) {
            // Only the text between the first and second colon is the label; a string with no
            // colon has none.
            return typeAndLabel.Contains(':') ? typeAndLabel.Split(':')[1] : null;
        }

        static string Show<T>(IEnumerable<T> items, Func<T, object> type, Func<T, string> label) {
            // Items keep their order and are joined by ", "; the type is shown through its
            // ToString, so enums appear by name.
            return string.Join(", ", items.Select(i => type(i) + (label(i) == null ? "" : ":" + label(i))));
        }

        // The type (data2) and label (data3) of the phone's rows of one kind, in the order written.
        string Stored(string mimetype) {
            // In SQLite, ':' || NULL is NULL, so coalesce turns a missing label into '': data2 0
            // with data3 'Boat' gives "0:Boat", and data2 1 with no data3 gives "1"; a kind with
            // no rows gives null.
            return (string)Sql("SELECT group_concat(data2 || coalesce(':' || data3, ''), ', ' ORDER BY _id) FROM data WHERE mimetype = ?1", mimetype);
        }
    }
}
