/*
 * Reads and writes the Android device address book through the activity's content resolver,
 * translating between the app's Contact objects and Android contact rows. Reads query the
 * raw-contacts-entity view, where each data row of a raw contact appears as its own cursor row.
 * FromAndroidContacts folds consecutive rows with the same id into one Contact and sends each row,
 * by its MIME type, to a per-kind reader. Contact inserts are not written at once: they queue
 * commands that Save later drains in batches. Save turns each contact into an insert of the raw
 * contact followed by data-row inserts that point back to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhoneSwapper.DataObjects;
using Android.Database;
using Android.Content;
using Android.Provider;
using PhoneSwapper.Tools;
using Sphere10.Framework;
namespace PhoneSwapper.Processing
{
    /// <summary>
    /// Holds the queue of pending commands between insert calls and Save. Queries go straight to
    /// the provider, so they never see contacts that are still queued.
    /// </summary>
    public class AndroidAddressBookDataSource : IAddressBookDataSource
    {
		/// <summary>
		/// Pending commands in call order; Save dequeues them front first, so contacts are written
		/// in the order they were inserted.
		/// </summary>
		readonly Queue<AddressBookCommand> _unsavedOperations;

		/// <summary>
		/// The activity supplies the content resolver used for every query and batch, and the
		/// resources used to look up the platform's address type labels.
		/// </summary>
		public AndroidAddressBookDataSource(global::Android.App.Activity activity)
		{
			Activity = activity;
			_unsavedOperations = new Queue<AddressBookCommand>();
		}

		protected global::Android.App.Activity Activity { get; set; }

#region Queries

		/// <summary>
		/// Data1 is the first generic data column of every row kind, so this matches any row of any
		/// kind whose Data1 equals the name exactly. The name is passed as a bound ? parameter, so
		/// it needs no escaping. Returns true when at least one row matches.
		/// </summary>
		public bool ContainsContactByName(string name)
		{
			var where = String.Format("{0} = ?", ContactsContract.Data.InterfaceConsts.Data1);
			using (var cursor = Activity.ContentResolver.Query(ContactsContract.RawContactsEntity.ContentUri, null, where, new[] { name }, null))
				return cursor.Count > 0;
		}

		/// <summary>
		/// Looks for rows of the raw contact with this id; a raw contact with no rows in the view
		/// gives false.
		/// </summary>
		public bool ContainsContactByID(string id)
		{
			var where = String.Format("{0} = ?", ContactsContract.Data.InterfaceConsts.RawContactId);
			using (var cursor = Activity.ContentResolver.Query(ContactsContract.RawContactsEntity.ContentUri, null, where, new[] { id }, null))
				return cursor.Count > 0;
		}

		public bool ContainsGroupByName(string name)
		{
			return false;
		}

		public bool ContainsGroupByID(string id)
		{
			return false;
		}

		/// <summary>
		/// Rows flagged as deleted are left out. MoveToFirst is needed because the reader starts at
		/// the cursor's current row, and the list it returns is fully built before the using block
		/// disposes the cursor.
		/// </summary>
		public IEnumerable<Contact> GetAllContacts()
		{
			using (var cursor = Activity.ContentResolver.Query(ContactsContract.RawContactsEntity.ContentUri, null, "deleted = '0'", null, null))
			{
				if (cursor.Count == 0)
					return Enumerable.Empty<Contact>();
				
				cursor.MoveToFirst();
				return FromAndroidContacts(cursor);
			}
		}

		/// <summary>
		/// Distinct matters because FromAndroidContacts only merges adjacent rows. For example,
		/// matches for raw contact 7, then 9, then 7 again give ids 7, 9 and 7, which reduce to two
		/// GetContactByID queries. ToList runs those queries before the cursor is disposed.
		/// </summary>
		public IEnumerable<Contact> GetContactByName(string name)
		{
			var where = String.Format("{0} = ?", ContactsContract.Data.InterfaceConsts.Data1);
			using (var cursor = Activity.ContentResolver.Query(ContactsContract.RawContactsEntity.ContentUri, null, where, new[] { name }, null)) {
				if (cursor.Count == 0)
					return Enumerable.Empty<Contact>();
				cursor.MoveToFirst();
				// The matching rows only name the raw contacts; each is then read with all its rows.
				return FromAndroidContacts(cursor).Select(c => c.ID).Distinct().Select(GetContactByID).ToList();
			}
		}

		/// <summary>
		/// Reads every row of one raw contact and returns the single Contact they fold into. There
		/// is no empty check here. When nothing matches, FromAndroidContacts returns a list holding
		/// one null entry, so the result is null.
		/// </summary>
		public Contact GetContactByID(string id)
		{
			var where = String.Format("{0} = ?", ContactsContract.Data.InterfaceConsts.RawContactId);
			using (var cursor = Activity.ContentResolver.Query(ContactsContract.RawContactsEntity.ContentUri, null, where, new[] { id }, null)) {
				cursor.MoveToFirst();
				return FromAndroidContacts(cursor).First();
			}
		}
#endregion

#region Commands
		/// <summary>
		/// Only queues the insert; nothing reaches the device until Save runs. The command holds
		/// the contact by reference, so any later change to that object is what gets written.
		/// </summary>
		public void InsertContact(Contact contact)
		{
			_unsavedOperations.Enqueue(new AddressBookCommand() { CommandType = AddressBookCommandType.Insert, Entity = contact });
        }

        public void UpdateContact(Contact contact)
        {
            throw new NotImplementedException();
        }

        public void DeleteContact(Contact contact)
        {
            throw new NotImplementedException();
        }
       
        public IEnumerable<ContactGroup> GetGroups()
        {
            return Enumerable.Empty<ContactGroup>();
        }

        public IEnumerable<ContactGroup> GetGroupByName(string name)
        {
            return Enumerable.Empty<ContactGroup>();
        }

        public ContactGroup GetGroupByID(string id)
        {
            return null;
        }
        
        public void InsertContactGroup(ContactGroup group)
        {
        }

        public void UpdateContactGroup(ContactGroup group)
        {
            throw new NotImplementedException();
        }

        public void DeleteContactGroup(ContactGroup group)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ContactGroupMembership> GetGroupMemberhip(ContactGroup group)
        {
            return Enumerable.Empty<ContactGroupMembership>();
        }

		public void InsertMembership(ContactGroupMembership membership)
		{
        }

        public void DeleteMembership(ContactGroupMembership membership)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Save
        /// <summary>
        /// Drains the queue in rounds. Each round dequeues up to 15 commands, collects all their
        /// provider operations into one list and applies that list as one batch. Example: 40 queued
        /// inserts give batches of 15, 15 and 10 contacts. Each batch is applied on its own, so
        /// batches applied before a failing one stay written.
        /// </summary>
        public void Save()
        {
            // Checked before each round, so an empty queue makes Save do nothing and no empty
            // batch is applied.
            while(_unsavedOperations.Any())
            { 
                // A fresh list for each round means back-reference indexes restart at zero for
                // every batch.
                IList<ContentProviderOperation> nextCommandOperations = new List<ContentProviderOperation>();

                // Create upto 15 commands and aggregate operations
                for (int i = 0; i < 15; i++)
                {
                    // Ends the round early when fewer than 15 commands are left.
                    if(_unsavedOperations.Count == 0)
                        break;
                    AddressBookCommand command = _unsavedOperations.Dequeue();
                    switch (command.CommandType)
                    {
                        case AddressBookCommandType.Insert:
                                // The current operation count is the index that the contact's
                                // raw-contact insert will take in this batch, and all its data
                                // rows refer back to that index. Example: if the first contact
                                // yields 6 operations at indexes 0 to 5, the second contact's
                                // raw-contact insert lands at index 6 and its rows back-reference
                                // 6.
                                TypeSwitch.Do(command.Entity,
                                    TypeSwitch.Case<Contact>(c => nextCommandOperations.AddRange(
                                            ToAndroidContact(c, nextCommandOperations.Count))),
                                    TypeSwitch.Default(() => { throw new NotImplementedException(); }));
                                    break;
                        case AddressBookCommandType.Update: throw new NotImplementedException();
                        case AddressBookCommandType.Delete: throw new NotImplementedException();
                    }
                }
            
                // save commands
                InternalSaveAndDispose(nextCommandOperations);
            }
        }

        /// <summary>
        /// Applies one batch under the contacts authority, then disposes each operation, releasing
        /// its Java peer, and empties the list.
        /// </summary>
        void InternalSaveAndDispose(IList<ContentProviderOperation> operations)
        {
            SystemLog.Debug("Start saving  {0} operations", operations.Count());
            
            // ApplyBatch runs the operations in list order. The back references depend on that
            // order: each data-row insert comes after the raw-contact insert whose result it uses.
            Activity.ContentResolver.ApplyBatch(ContactsContract.Authority, operations);

            SystemLog.Debug("Finished saving {0} operations", operations.Count());

            operations.ForEach(op => op.Dispose());
            operations.Clear();
			System.GC.Collect();
        }

		#endregion
		#region Adapters

        /// <summary>
        /// Builds the operations for one contact in this order: the raw-contact insert, the name
        /// row, one row per event, a note row when the notes are not blank, then one row per email,
        /// phone, address, organization and url. Every data row back-references backReferenceID.
        /// The raw-contact insert must stay first, because the caller passes the batch index it
        /// will occupy.
        /// </summary>
        IList<ContentProviderOperation> ToAndroidContact(Contact contact, int backReferenceID)
        {
            List<ContentProviderOperation> operations = new List<ContentProviderOperation>();

            // create contact
            ContentProviderOperation.Builder builder =
                ContentProviderOperation.NewInsert(ContactsContract.RawContacts.ContentUri)
                    .WithValue(ContactsContract.RawContacts.InterfaceConsts.AccountType, null)
                    .WithValue(ContactsContract.RawContacts.InterfaceConsts.AccountName, null);

            // A null account type and name create a raw contact that belongs to no account.
            operations.Add(builder.Build());

            // name
            builder = ContentProviderOperation
                .NewInsert(ContactsContract.Data.ContentUri)
                .WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, backReferenceID)
                .WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.StructuredName.ContentItemType);

            // Blank name parts are left out instead of being written as empty values. A contact
            // with every part blank still gets a name row that holds only the raw-contact
            // reference and the MIME type.
            if (!string.IsNullOrWhiteSpace(contact.FirstName))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredName.GivenName, contact.FirstName);

            if (!string.IsNullOrWhiteSpace(contact.MiddleName))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredName.MiddleName, contact.MiddleName);

            if (!string.IsNullOrWhiteSpace(contact.LastName))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredName.FamilyName, contact.LastName);

            if (!string.IsNullOrWhiteSpace(contact.Prefix))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredName.Prefix, contact.Prefix);

            if (!string.IsNullOrWhiteSpace(contact.Suffix))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredName.Suffix, contact.Suffix);

            // Allowing a yield after each data row lets the provider yield between operations
            // during a long batch.
            operations.Add(builder.WithYieldAllowed(true).Build());

            // The order of the data rows does not affect the back references, which all point at
            // the raw-contact insert.
            operations.AddRange(contact.Events.Select(e => ToAndroidEvent(e, backReferenceID)));

            if (!string.IsNullOrWhiteSpace(contact.Notes))
                operations.Add(ToAndroidNotes(contact.Notes, backReferenceID));

            operations.AddRange(from e in contact.Emails select ToAndroidEmail(e, backReferenceID));
            operations.AddRange(from p in contact.PhoneNumbers select ToAndroidPhone(p, backReferenceID));
            operations.AddRange(from a in contact.Addresses select ToAndroidAddress(a, backReferenceID));
            operations.AddRange(from o in contact.Organizations select ToAndroidOrganization(o, backReferenceID));
            operations.AddRange(from u in contact.Urls select ToAndroidUrl(u, backReferenceID));



            return operations;
        }

        /// <summary>
        /// Maps the event type onto the Android event kind. A Custom event also writes a label,
        /// which falls back to "Other Event" when EventLabel is blank. An event type other than the
        /// four listed writes no type at all. The date string is written as given, with no parsing.
        /// </summary>
        ContentProviderOperation ToAndroidEvent(ContactEvent @event, int backReferenceID)
        {
            ContentProviderOperation.Builder builder =
                ContentProviderOperation
                .NewInsert(ContactsContract.Data.ContentUri)
                .WithValueBackReference(ContactsContract.CommonDataKinds.Event.InterfaceConsts.RawContactId, backReferenceID)
                .WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Event.ContentItemType);

            switch (@event.EventType)
            {
                case ContactEventType.Birthday:
                    builder = builder.WithValue(ContactsContract.CommonDataKinds.Event.InterfaceConsts.Type, (int)EventDataKind.Birthday);
                    break;
                case ContactEventType.Anniversary:
                    builder = builder.WithValue(ContactsContract.CommonDataKinds.Event.InterfaceConsts.Type, (int)EventDataKind.Anniversary);
                    break;
                case ContactEventType.Other:
                    builder = builder.WithValue(ContactsContract.CommonDataKinds.Event.InterfaceConsts.Type, (int)EventDataKind.Other);
                    break;
                case ContactEventType.Custom:
                    builder = builder.WithValue(ContactsContract.CommonDataKinds.Event.InterfaceConsts.Type, (int)EventDataKind.Custom);
                    builder = builder.WithValue(ContactsContract.CommonDataKinds.Event.InterfaceConsts.InterfaceConsts_Label, 
                                                                !string.IsNullOrWhiteSpace(@event.EventLabel) ? @event.EventLabel : "Other Event");
                    break;
                default:
                    break;
            }
            builder = builder.WithValue(ContactsContract.CommonDataKinds.Event.StartDate, @event.DateString);

            
            return builder.WithYieldAllowed(true).Build();
        }

        /// <summary>
        /// Writes the notes text into the generic Data1 column of a note row. ToAndroidContact
        /// calls this only for non-blank notes.
        /// </summary>
        ContentProviderOperation ToAndroidNotes(string notes, int backReferenceID)
        {
            ContentProviderOperation.Builder builder =
                ContentProviderOperation
                .NewInsert(ContactsContract.Data.ContentUri)
                .WithValueBackReference(ContactsContract.CommonDataKinds.Note.InterfaceConsts.RawContactId, backReferenceID)
                .WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Note.ContentItemType);

            builder = builder.WithValue(ContactsContract.CommonDataKinds.Note.InterfaceConsts.Data1, notes);

            return builder.WithYieldAllowed(true).Build();
        }

        /// <summary>
        /// A blank address is left out of the row, but the row is still inserted. The type always
        /// comes from ToAndroidEmailType, and only the Custom kind also writes a label, taken from
        /// Name. Example: a Home email writes the Home kind with no label, while a Custom one named
        /// "School" writes Custom plus the label "School".
        /// </summary>
        ContentProviderOperation ToAndroidEmail(ContactEmail email, int backReferenceID)
        {
            ContentProviderOperation.Builder builder =
                ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);

            builder =
                builder.WithValueBackReference(ContactsContract.CommonDataKinds.Email.InterfaceConsts.RawContactId,
                                               backReferenceID);
            builder =
                builder.WithValue(ContactsContract.Data.InterfaceConsts.Mimetype,
                                  ContactsContract.CommonDataKinds.Email.ContentItemType);
            
            if (!string.IsNullOrWhiteSpace(email.Email))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data, email.Email);
            
            var typeKind = ToAndroidEmailType(email);
            builder = builder.WithValue(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Type, (int)typeKind);
            if (typeKind == EmailDataKind.Custom)
                builder = builder.WithValue(ContactsContract.CommonDataKinds.Email.InterfaceConsts.InterfaceConsts_Label, email.Name);
            return builder.WithYieldAllowed(true).Build();
        }

        /// <summary>
        /// Writes the number when it is not blank, and always writes a type. Custom rows, which
        /// include numbers of Unknown type, also get a label: TypeName, or "Custom" when TypeName
        /// is blank. Example: a number read from a custom row labelled "Boat" comes in as Unknown
        /// with TypeName "Boat", and is written again as Custom with the label "Boat".
        /// </summary>
        ContentProviderOperation ToAndroidPhone(ContactPhoneNumber phone, int backReferenceID)
        {
            ContentProviderOperation.Builder builder =
                ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
                    .WithValueBackReference(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.RawContactId, backReferenceID)
                    .WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Phone.ContentItemType);

            if (!string.IsNullOrWhiteSpace(phone.Number))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.Phone.Number, phone.Number);

            var kind = ToAndroidPhoneKind(phone);
            builder = builder.WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type, (int)kind);

            if (kind == PhoneDataKind.Custom)
                builder = builder.WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.InterfaceConsts_Label,
                                            !string.IsNullOrWhiteSpace(phone.TypeName) ? phone.TypeName : "Custom");

            return builder.WithYieldAllowed(true).Build();
        }


        /// <summary>
        /// The type comes from ToAndroidAddressKind, and a Custom kind is labelled with Name, or
        /// "Other" when Name is blank. Each non-blank part goes to its own structured-postal
        /// column, with State going to the region column and Zip to the postcode column.
        /// </summary>
        ContentProviderOperation ToAndroidAddress(ContactAddress address, int backReferenceID)
        {
            ContentProviderOperation.Builder builder =
                ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
                    .WithValueBackReference(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.RawContactId, backReferenceID)
                    .WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType);

            var kind = ToAndroidAddressKind(address);
            builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Type, (int)kind);

            if (kind == AddressDataKind.Custom)
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.InterfaceConsts_Label,
                                            !string.IsNullOrWhiteSpace(address.Name) ? address.Name : "Other");

            if (!string.IsNullOrWhiteSpace(address.Street))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredPostal.Street, address.Street);

            if (!string.IsNullOrWhiteSpace(address.City))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredPostal.City, address.City);
            
            if (!string.IsNullOrWhiteSpace(address.State))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredPostal.Region, address.State);
            
            if (!string.IsNullOrWhiteSpace(address.Zip))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredPostal.Postcode, address.Zip);
            
            if (!string.IsNullOrWhiteSpace(address.Country))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.StructuredPostal.Country, address.Country);

            return builder.WithYieldAllowed(true).Build();
        }

        /// <summary>
        /// Unlike the other writers, this one does not reassign the builder. It relies on each
        /// WithValue call changing the builder it is called on. Company falls back to "Some
        /// company" when Name is blank.
        /// </summary>
        ContentProviderOperation ToAndroidOrganization(ContactOrganization organization, int backReferenceID)
        {
            ContentProviderOperation.Builder builder =
                ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);

            builder.WithValueBackReference(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.RawContactId, backReferenceID);                    
            builder.WithValue(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Organization.ContentItemType);
            builder.WithValue(ContactsContract.CommonDataKinds.Organization.Company, 
                            !string.IsNullOrWhiteSpace(organization.Name) ? organization.Name : "Some company");
            
            // Default is written as the Android Work kind and Work as the Android Other kind.
            // FromAndroidOrganizationType maps back the same way, so both types survive a round
            // trip. A type other than these three writes no type.
            switch (organization.OrganizationType)
            {
                case ContactOrganizationType.Default:
                    builder.WithValue(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Type,
                                      (int) OrganizationDataKind.Work);
                    break;

                case ContactOrganizationType.Work:
                    builder.WithValue(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Type,
                                      (int) OrganizationDataKind.Other);
                    break;

                // Only Custom rows get their label here, falling back to "Organization". Every
                // other type is labelled "Work" further down, which is why that later step skips
                // Custom.
                case ContactOrganizationType.Custom:
                    builder.WithValue(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Type,
                                      (int) OrganizationDataKind.Custom);
                    builder.WithValue(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.InterfaceConsts_Label,
                                            !string.IsNullOrWhiteSpace(organization.TypeName) ? organization.TypeName : "Organization");
                    break;
            }
            if (!string.IsNullOrWhiteSpace(organization.Title))
            {
                builder.WithValue(ContactsContract.CommonDataKinds.Organization.Title,
                                  organization.Title);
            }
            if (!string.IsNullOrWhiteSpace(organization.Department))
            {
                builder.WithValue(ContactsContract.CommonDataKinds.Organization.Department,
                                  organization.Department);
            }

            if (organization.OrganizationType != ContactOrganizationType.Custom)
                builder.WithValue(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.InterfaceConsts_Label, "Work");

            return builder.WithYieldAllowed(true).Build();
        }

        /// <summary>
        /// Writes the url when it is not blank, and always writes a type from ToAndroidUrlType.
        /// Only a Custom kind writes a label: CustomLabel, or "Other" when it is null or empty.
        /// Here a label made only of whitespace is kept as it is, unlike the blank checks in the
        /// other writers.
        /// </summary>
        ContentProviderOperation ToAndroidUrl(ContactUrl url, int backReferenceID)
        {
            ContentProviderOperation.Builder builder =
                ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
                    .WithValueBackReference(ContactsContract.CommonDataKinds.Website.InterfaceConsts.RawContactId, backReferenceID)
                    .WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Website.ContentItemType);

            if (!string.IsNullOrWhiteSpace(url.URL))
                builder = builder.WithValue(ContactsContract.CommonDataKinds.Website.Url, url.URL);

            var kind = ToAndroidUrlType(url.UrlType);
            builder = builder.WithValue(ContactsContract.CommonDataKinds.Website.InterfaceConsts.Type, (int)kind);
            if (kind == WebsiteDataKind.Custom)
            {
                builder = builder.WithValue(ContactsContract.CommonDataKinds.Website.InterfaceConsts.InterfaceConsts_Label,
                                            !string.IsNullOrEmpty(url.CustomLabel) ? url.CustomLabel : "Other");
            }
            return builder.WithYieldAllowed(true).Build();
        }

        List<ContactGroup> FromAndroidGroups(ICursor cursor)
        {
            var groups = new List<ContactGroup>();
            var id = -1;
            ContactGroup group = null;
            var count = cursor.Count;
            while (count-- > 0)
            {
                var index = cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Id);
                var groupId = cursor.GetInt(index);
                if (groupId != id)
                {
                    if (group != null)
                    {
                        groups.Add(group);
                        group = null;
                    }

                    group = new ContactGroup();
                    group.ID = groupId.ToString();
                    id = groupId;
                }

                group.Name = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Groups.InterfaceConsts.Title));
                group.Description = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Groups.InterfaceConsts.Title));

                cursor.MoveToNext();
            }

            groups.Add(group);

            return groups;
        }

        /// <summary>
        /// Folds a cursor, already on its first row, into contacts. It walks exactly Count rows and
        /// starts a new Contact whenever the Id column changes, so each contact's rows must be
        /// consecutive or the contact comes out split in two. With an empty cursor the loop never
        /// runs and the list holds a single null, which is why most callers check Count first.
        /// </summary>
        List<Contact> FromAndroidContacts(ICursor cursor)
        {

            var contacts = new List<Contact>();
            var id = -1;
            Contact contact = null;
            var count = cursor.Count;
            while (count-- > 0)
            {
                var index = cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Id);
                var contactId = cursor.GetInt(index);
                if (contactId != id)
                {
                    if (contact != null)
                    {
                        contacts.Add(contact);
                        contact = null;
                    }

                    contact = new Contact();
                    contact.ID = contactId.ToString();
                    // AggregateID comes from the ContactId column, the aggregate contact this raw
                    // contact is joined into. It is read once, from the first row of each group.
                    contact.AggregateID = cursor.GetInt(cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.ContactId)).ToString();
                    id = contactId;
                }

                // Each row carries one kind of data, named by its MIME type. Multi-valued kinds
                // are appended, so a contact with two phone rows ends with two numbers. Name and
                // note rows overwrite, so the last such row wins.
                var mimetypeIndex = cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Mimetype);
                var mimetype = cursor.GetString(mimetypeIndex);

				// IM and relation rows have no case, so they are skipped, as are rows of any unlisted
				// type.
				switch (mimetype) {

					case ContactsContract.CommonDataKinds.StructuredName.ContentItemType:
						// structured name
						contact.Prefix = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredName.Prefix));
						contact.FirstName = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredName.GivenName));
						contact.MiddleName = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredName.MiddleName));
						contact.LastName = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredName.FamilyName));
						contact.Suffix = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredName.Suffix));
						break;

					case ContactsContract.CommonDataKinds.Phone.ContentItemType:
						// phone
						var phone = FromAndroidPhone(cursor);
						contact.PhoneNumbers = contact.PhoneNumbers.ConcatArrays(phone);
						break;

					case ContactsContract.CommonDataKinds.Email.ContentItemType:
						// email
						var email = FromAndroidEmail(cursor);
						contact.Emails = contact.Emails.ConcatArrays(email);
						break;

					case ContactsContract.CommonDataKinds.Note.ContentItemType:
						// notes
						contact.Notes = FromAndroidNotes(cursor);
						break;

					case ContactsContract.CommonDataKinds.Organization.ContentItemType:
						// organizations
						var org = FromAndroidOrganization(cursor);
						contact.Organizations = contact.Organizations.ConcatArrays(org);
						break;

					case ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType:
						// address
						var addresses = FromAndroidAddress(cursor);
						contact.Addresses = contact.Addresses.ConcatArrays(addresses);
						break;

					case ContactsContract.CommonDataKinds.Website.ContentItemType:
						// web
						contact.Urls = contact.Urls.ConcatArrays(FromAndroidWebUrl(cursor));
						break;

					case ContactsContract.CommonDataKinds.Event.ContentItemType:
						// event
						contact.Events = contact.Events.ConcatArrays(FromAndroidEvent(cursor));
						break;
                }

                    // Advances after every row, matched or skipped, which keeps the countdown and
                    // the cursor position in step.
                    cursor.MoveToNext();
                }

            // The last contact has no later id change to close it, so it is added here.
            contacts.Add(contact);

            return contacts;
        }

        /// <summary>
        /// Reads the type, label and start date as they are stored; the label is read for every
        /// type, not just Custom.
        /// </summary>
        ContactEvent FromAndroidEvent(ICursor cursor)
        {
            var @event = new ContactEvent()
            {
                EventType = FromAndroidEventType(cursor),
                EventLabel = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Event.InterfaceConsts.InterfaceConsts_Label)),
                DateString = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Event.StartDate)),
            };
            return @event;
        }

        /// <summary>
        /// Birthday, Anniversary and Custom map across. The Android Other kind and any unrecognized
        /// value both become Other, which ToAndroidEvent writes back as Other.
        /// </summary>
        ContactEventType FromAndroidEventType(ICursor cursor)
        {
            var typeKind = cursor.GetInt(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Event.InterfaceConsts.Type));
            switch (typeKind)
            {
                case (int) EventDataKind.Birthday:
                    return ContactEventType.Birthday;
                case (int) EventDataKind.Anniversary:
                    return ContactEventType.Anniversary;
                case (int) EventDataKind.Custom:
                    return ContactEventType.Custom;
                default:
                    return ContactEventType.Other;
            }
        }

        /// <summary>
        /// The label is read for every type, so a url that is not Custom may still carry whatever
        /// label its row holds.
        /// </summary>
        ContactUrl FromAndroidWebUrl(ICursor cursor)
        {
            var url = new ContactUrl()
            {
                UrlType = FromAndroidUrlType(cursor),
                CustomLabel = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Website.InterfaceConsts.InterfaceConsts_Label)),
                URL = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Website.Url)),
            };
            return url;
        }

        /// <summary>
        /// Each listed Android website kind has its own url type; Other and unrecognized values
        /// become Other.
        /// </summary>
        ContactUrlType FromAndroidUrlType(ICursor cursor)
        {
            var typeKind = cursor.GetInt(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Website.InterfaceConsts.Type));
            switch (typeKind)
            {
                case (int) WebsiteDataKind.Custom:
                    return ContactUrlType.Custom;
                case (int) WebsiteDataKind.Blog:
                    return ContactUrlType.Blog;
                case (int) WebsiteDataKind.Ftp:
                    return ContactUrlType.FTP;
                case (int) WebsiteDataKind.Home:
                    return ContactUrlType.Home;
                case (int) WebsiteDataKind.Homepage:
                    return ContactUrlType.HomePage;
                case (int) WebsiteDataKind.Profile:
                    return ContactUrlType.Profile;
                case (int) WebsiteDataKind.Work:
                    return ContactUrlType.Work;
                case (int) WebsiteDataKind.Other:
                default:
                    return ContactUrlType.Other;
            }
        }

        /// <summary>
        /// The inverse of FromAndroidUrlType, except that Custom and any unlisted value both become
        /// the Android Custom kind, which ToAndroidUrl then labels.
        /// </summary>
        WebsiteDataKind ToAndroidUrlType(ContactUrlType contactUrlType)
        {
            switch (contactUrlType)
            {
                case ContactUrlType.Blog:
                    return WebsiteDataKind.Blog;
                case ContactUrlType.Home:
                    return WebsiteDataKind.Home;
                case ContactUrlType.FTP:
                    return WebsiteDataKind.Ftp;
                case ContactUrlType.HomePage:
                    return WebsiteDataKind.Homepage;
                case ContactUrlType.Other:
                    return WebsiteDataKind.Other;
                case ContactUrlType.Work:
                    return WebsiteDataKind.Work;
                case ContactUrlType.Profile:
                    return WebsiteDataKind.Profile;
                case ContactUrlType.Custom:
                default:
                    return WebsiteDataKind.Custom;
            }
        }

        /// <summary>
        /// Street and PO box are joined with a newline, and empty parts are skipped. Example: "1
        /// Main St" and "PO Box 9" give those two texts on two lines, while with no PO box the
        /// street stands alone. The writer puts everything back into the street column, so the PO
        /// box returns as part of Street.
        /// </summary>
        ContactAddress FromAndroidAddress(ICursor cursor)
        {
            var address = new ContactAddress()
            {
                Street = new[] { cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Street)),
                                    cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Pobox))}
                                    .Where(s => !string.IsNullOrEmpty(s)).ToDelimittedString(Environment.NewLine),
                City = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.City)),
                State = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Region)),
                Zip = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Postcode)),
                Country = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Country)),                               
            };

            // Only Home and Work keep their own type. Every other Android kind, Other included,
            // becomes Custom, and Name records which kind it was: the row's own label for Custom,
            // otherwise the platform's label text for the kind, taken from the activity's
            // resources.
            var typeKind = (AddressDataKind)cursor.GetInt(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Type));
            switch (typeKind)
            {
                case AddressDataKind.Home:
                    address.Type = ContactAddressType.Home;
                    break;
                case AddressDataKind.Work:
                    address.Type = ContactAddressType.Work;
                    break;
                default:
                    address.Type = ContactAddressType.Custom;
                    break;
            }

            address.Name = typeKind == AddressDataKind.Custom
                               ? cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.InterfaceConsts_Label))
                               : ContactsContract.CommonDataKinds.StructuredPostal.GetTypeLabel(Activity.Resources, typeKind, string.Empty);

            return address;
        }


        /// <summary>
        /// Home and Work map directly. For any other type, a Name equal to the platform's label
        /// text for the Other kind restores Other, and any other Name gives Custom. Example: an
        /// Android Other address is read in as Custom with Name set to the Other label text, and is
        /// written back as Other. A Custom address labelled "Cabin" stays Custom.
        /// </summary>
        AddressDataKind ToAndroidAddressKind(ContactAddress address)
        {
            switch (address.Type)
            {
                case ContactAddressType.Home:
                    return AddressDataKind.Home;
                case ContactAddressType.Work:
                    return AddressDataKind.Work;
                default:
                    var otherLabel = ContactsContract.CommonDataKinds.StructuredPostal.GetTypeLabel(Activity.Resources, AddressDataKind.Other, string.Empty);
                    return address.Name == otherLabel ? AddressDataKind.Other : AddressDataKind.Custom;
            }                               
        }



        /// <summary>
        /// Reads the type, label, company, title and department as they are stored; the label is
        /// read for every type.
        /// </summary>
        ContactOrganization FromAndroidOrganization(ICursor cursor)
        {
            var org = new ContactOrganization()
            {
                OrganizationType = FromAndroidOrganizationType(cursor),
                TypeName = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.InterfaceConsts_Label)),
                Name = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Organization.Company)),
                Title = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Organization.Title)),
                Department = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Organization.Department)),
            };
            return org;
        }

        /// <summary>
        /// The inverse of the mapping in ToAndroidOrganization: Android Custom becomes Custom,
        /// Android Work becomes Default, and every other kind becomes Work.
        /// </summary>
        ContactOrganizationType FromAndroidOrganizationType(ICursor cursor)
        {
            var typeKind = cursor.GetInt(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Type));
			switch (typeKind) {
				case (int) OrganizationDataKind.Custom: 
					return ContactOrganizationType.Custom;
				case (int) OrganizationDataKind.Work: 
					return ContactOrganizationType.Default;
				default: 
					return ContactOrganizationType.Work;
			}
        }

        /// <summary>
        /// Returns the generic Data1 column of a note row, the same column ToAndroidNotes writes.
        /// </summary>
        string FromAndroidNotes(ICursor cursor)
        {
            var note = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Note.InterfaceConsts.Data1));
            return note;
        }

        /// <summary>
        /// Name takes the label column, the same value ToAndroidEmail writes as the label of a
        /// Custom email.
        /// </summary>
        ContactEmail FromAndroidEmail(ICursor cursor)
        {

            var email = new ContactEmail()
            {
                Type = FromAndroidEmailType(cursor),
                Email = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data)),
                Name = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Email.InterfaceConsts.InterfaceConsts_Label))
            };

            return email;
        }

        /// <summary>
        /// Custom, Home, Work and Mobile map across; Other and unrecognized kinds become Other.
        /// </summary>
        ContactEmailType FromAndroidEmailType(ICursor cursor)
        {
            var typeKind = cursor.GetInt(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Type));
			switch (typeKind) {
				case (int) EmailDataKind.Custom: 
					return ContactEmailType.Custom;
				case (int) EmailDataKind.Home: 
					return ContactEmailType.Home;
				case (int) EmailDataKind.Work: 
					return ContactEmailType.Work;
				case (int) EmailDataKind.Mobile: 
					return ContactEmailType.Mobile;
				default: 
					return ContactEmailType.Other;
			}
        }

        /// <summary>
        /// The inverse of FromAndroidEmailType, except that Custom and any unlisted type both
        /// become the Android Custom kind, whose label ToAndroidEmail takes from Name.
        /// </summary>
        EmailDataKind ToAndroidEmailType(ContactEmail email)
        {
            switch (email.Type)
            {
                case ContactEmailType.Home: return EmailDataKind.Home;
                case ContactEmailType.Work: return EmailDataKind.Work;
                case ContactEmailType.Other: return EmailDataKind.Other;
                case ContactEmailType.Mobile: return EmailDataKind.Mobile;
                case ContactEmailType.Custom: 
                default: 
					return EmailDataKind.Custom;
            }
        }

        /// <summary>
        /// TypeName takes the label column, which is read for every type, so the label of a custom
        /// row is carried along.
        /// </summary>
        ContactPhoneNumber FromAndroidPhone(ICursor cursor)
        {
            var phone = new ContactPhoneNumber()
            {
                Type = FromAndroidPhoneType(cursor),
                TypeName = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.InterfaceConsts_Label)),
                Number = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number))
            };
            return phone;
        }

        /// <summary>
        /// The Android Custom kind has no case here, so it falls to Unknown along with every
        /// unlisted kind, while the row's label survives in TypeName. Android OtherFax becomes Fax.
        /// </summary>
        ContactPhoneNumberType FromAndroidPhoneType(ICursor cursor)
        {
            var typeKind = (PhoneDataKind)cursor.GetInt(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type));
            switch (typeKind)
            {
                case PhoneDataKind.Home:
                    return ContactPhoneNumberType.Home;
                case PhoneDataKind.Mobile:
                    return ContactPhoneNumberType.Mobile;
                case PhoneDataKind.Work:
                    return ContactPhoneNumberType.Work;
                case PhoneDataKind.FaxWork:
                    return ContactPhoneNumberType.WorkFax;
                case PhoneDataKind.FaxHome:
                    return ContactPhoneNumberType.HomeFax;
                case PhoneDataKind.Pager:
                    return ContactPhoneNumberType.Pager;
                case PhoneDataKind.Other:
                    return ContactPhoneNumberType.Other;
                case PhoneDataKind.Main:
                    return ContactPhoneNumberType.Main;
                case PhoneDataKind.OtherFax:
                    return ContactPhoneNumberType.Fax;
                default:
                    return ContactPhoneNumberType.Unknown;
            }
        }

        /// <summary>
        /// Unknown and Custom both become the Android Custom kind, so a custom phone read in as
        /// Unknown is written back as Custom with its label.
        /// </summary>
        PhoneDataKind ToAndroidPhoneKind(ContactPhoneNumber phone)
        {
            switch (phone.Type)
            {
                case ContactPhoneNumberType.Home: return PhoneDataKind.Home;
                case ContactPhoneNumberType.HomeFax: return PhoneDataKind.FaxHome;
                case ContactPhoneNumberType.Main: return PhoneDataKind.Main;
                case ContactPhoneNumberType.Mobile: return PhoneDataKind.Mobile;
                case ContactPhoneNumberType.Fax: return PhoneDataKind.OtherFax;
                case ContactPhoneNumberType.Pager: return PhoneDataKind.Pager;
                case ContactPhoneNumberType.Work: return PhoneDataKind.Work;
                case ContactPhoneNumberType.WorkFax: return PhoneDataKind.FaxWork;
                case ContactPhoneNumberType.Other: return PhoneDataKind.Other;
                case ContactPhoneNumberType.Custom: return PhoneDataKind.Custom;
                case ContactPhoneNumberType.Unknown: 
				default: 
					return PhoneDataKind.Custom;
            }
        }
        #endregion
    }
}
