/*
 * Holds the name and type strings that identify an Android account.
 */
namespace PhoneSwapper.Processing.Android.AddressBook
{
    public class AndroidAccountInfo
    {
        public string AccountName {get;set;}
        public string AccountType {get;set;}
    }
}
