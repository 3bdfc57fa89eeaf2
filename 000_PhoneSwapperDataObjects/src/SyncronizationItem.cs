/*
 * Item kinds (only AddressBook), the base whose ItemType each item overrides, and a record of
 * kind, file URL and UTC creation time.
 */
using System;

namespace PhoneSwapper.DataObjects {
    public enum SyncronizationItemType {
        AddressBook
    }

    public abstract class SyncronizationItem {
        public abstract SyncronizationItemType ItemType { get; }
    }

    public class SyncronizationItemDescription {
        public DateTime CreatedOnUTC { get; set; }
        public SyncronizationItemType ItemType { get; set; }
        public Uri FileUrl { get; set; }
    }
}
