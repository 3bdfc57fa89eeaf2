// Stand-in for Mono.Android's contacts data-kind enums: the TYPE_* values of ContactsContract.CommonDataKinds.
namespace Android.Provider {
    /// <summary>
    /// Stops at OtherFax (13); Mono.Android's PhoneDataKind goes on with Radio through Mms (14 to
    /// 20).
    /// </summary>
    public enum PhoneDataKind {
        Custom = 0, Home = 1, Mobile = 2, Work = 3, FaxWork = 4, FaxHome = 5, Pager = 6, Other = 7,
        Callback = 8, Car = 9, CompanyMain = 10, Isdn = 11, Main = 12, OtherFax = 13
    }

    public enum EmailDataKind {
        Custom = 0, Home = 1, Work = 2, Other = 3, Mobile = 4
    }

    public enum AddressDataKind {
        Custom = 0, Home = 1, Work = 2, Other = 3
    }

    public enum OrganizationDataKind {
        Custom = 0, Work = 1, Other = 2
    }

    public enum WebsiteDataKind {
        Custom = 0, Homepage = 1, Blog = 2, Profile = 3, Home = 4, Work = 5, Ftp = 6, Other = 7
    }

    public enum EventDataKind {
        Custom = 0, Anniversary = 1, Other = 2, Birthday = 3
    }
}
