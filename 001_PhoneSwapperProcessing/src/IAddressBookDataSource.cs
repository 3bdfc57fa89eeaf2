/*
 * Declares the storage operations that an address-book synchronizer works against. It covers
 * lookups of contacts and groups by name or ID, with insert, update and delete for each, plus
 * reading and editing group membership and a Save call. Name lookups return sequences, while ID
 * lookups return a single item. An internal enum names the three write kinds.
 */
using System.Collections.Generic;
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.Processing
{
    public interface IAddressBookDataSource
    {
        bool ContainsContactByName(string name);

        bool ContainsContactByID(string id);

        bool ContainsGroupByName(string name);

        bool ContainsGroupByID(string id);

        IEnumerable<Contact> GetAllContacts();

        /// <summary>
        /// Returns a sequence, so more than one contact may match a single name.
        /// </summary>
        IEnumerable<Contact> GetContactByName(string name);

        Contact GetContactByID(string id);

        void InsertContact(Contact contact);

        void UpdateContact(Contact contact);

        void DeleteContact(Contact contact);

        IEnumerable<ContactGroup> GetGroups();

        IEnumerable<ContactGroup> GetGroupByName(string name);

        ContactGroup GetGroupByID(string id);

        void InsertContactGroup(ContactGroup group);

        void UpdateContactGroup(ContactGroup group);

        void DeleteContactGroup(ContactGroup group);

        IEnumerable<ContactGroupMembership> GetGroupMemberhip(ContactGroup group);

        void InsertMembership(ContactGroupMembership membership);

        void DeleteMembership(ContactGroupMembership membership);

        void Save();
    }

    internal enum AddressBookCommandType
    {
        Insert,
        Update,
        Delete
    }
}
