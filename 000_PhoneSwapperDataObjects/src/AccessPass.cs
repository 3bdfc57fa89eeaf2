/*
 * A PIN, its allowed item types, and UTC creation and expiry times.
 */
using System;

namespace PhoneSwapper.DataObjects {
    public class AccessPass {
        public string PIN { get; set; }
        public SyncronizationItemType[] AllowedItems { get; set; }
        public DateTime CreatedDateUTC { get; set; }
        public DateTime ExpirationDateUTC { get; set; }
    }
}
