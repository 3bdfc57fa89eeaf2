// Stand-in for Mono.Android's ContactsContract: the contacts provider's public URIs, column names and MIME types.
using Android.Content.Res;
using Android.Net;

namespace Android.Provider {
    public static class ContactsContract {
        public const string Authority = "com.android.contacts";

        public static class RawContacts {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/raw_contacts");

            public static class InterfaceConsts {
                public const string AccountName = "account_name";
                public const string AccountType = "account_type";
            }
        }

        public static class RawContactsEntity {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/raw_contact_entities");
        }

        public static class Data {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/data");

            public static class InterfaceConsts {
                public const string Id = "_id";
                public const string Data1 = "data1";
                public const string RawContactId = "raw_contact_id";
                public const string ContactId = "contact_id";
                public const string Mimetype = "mimetype";
            }
        }

        public static class Groups {
            public static class InterfaceConsts {
                public const string Title = "title";
            }
        }

        public static class CommonDataKinds {
            public static class StructuredName {
                public const string ContentItemType = "vnd.android.cursor.item/name";
                public const string GivenName = "data2";
                public const string FamilyName = "data3";
                public const string Prefix = "data4";
                public const string MiddleName = "data5";
                public const string Suffix = "data6";
            }

            public static class Phone {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public const string Number = "data1";

                public static class InterfaceConsts {
                    public const string Type = "data2";
                    public const string InterfaceConsts_Label = "data3";
                    public const string RawContactId = "raw_contact_id";
                }
            }

            public static class Email {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";

                public static class InterfaceConsts {
                    public const string Data = "data1";
                    public const string Type = "data2";
                    public const string InterfaceConsts_Label = "data3";
                    public const string RawContactId = "raw_contact_id";
                }
            }

            public static class Note {
                public const string ContentItemType = "vnd.android.cursor.item/note";

                public static class InterfaceConsts {
                    public const string Data1 = "data1";
                    public const string RawContactId = "raw_contact_id";
                }
            }

            public static class Organization {
                public const string ContentItemType = "vnd.android.cursor.item/organization";
                public const string Company = "data1";
                public const string Title = "data4";
                public const string Department = "data5";

                public static class InterfaceConsts {
                    public const string Type = "data2";
                    public const string InterfaceConsts_Label = "data3";
                    public const string RawContactId = "raw_contact_id";
                    public const string Mimetype = "mimetype";
                }
            }

            public static class StructuredPostal {
                public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2";
                public const string Street = "data4";
                public const string Pobox = "data5";
                public const string City = "data7";
                public const string Region = "data8";
                public const string Postcode = "data9";
                public const string Country = "data10";

                public static class InterfaceConsts {
                    public const string Type = "data2";
                    public const string InterfaceConsts_Label = "data3";
                    public const string RawContactId = "raw_contact_id";
                }

                // Android's English labels; a custom type shows its own label (or "Custom" when it has none).
                public static string GetTypeLabel(Resources res, AddressDataKind type, string label) {
                    // The res argument is never read, so these labels never follow the device's
                    // language; Android's getTypeLabel looks them up in the given Resources and
                    // returns them translated.
                    switch (type) {
                        case AddressDataKind.Home: return "Home";
                        case AddressDataKind.Work: return "Work";
                        case AddressDataKind.Other: return "Other";
                        default: return type == AddressDataKind.Custom && !string.IsNullOrEmpty(label) ? label : "Custom";
                    }
                }
            }

            public static class Website {
                public const string ContentItemType = "vnd.android.cursor.item/website";
                public const string Url = "data1";

                public static class InterfaceConsts {
                    public const string Type = "data2";
                    public const string InterfaceConsts_Label = "data3";
                    public const string RawContactId = "raw_contact_id";
                }
            }

            public static class Event {
                public const string ContentItemType = "vnd.android.cursor.item/contact_event";
                public const string StartDate = "data1";

                public static class InterfaceConsts {
                    public const string Type = "data2";
                    public const string InterfaceConsts_Label = "data3";
                    public const string RawContactId = "raw_contact_id";
                }
            }
        }
    }
}
