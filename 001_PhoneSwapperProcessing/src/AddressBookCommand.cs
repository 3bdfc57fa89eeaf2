/*
 * Pairs an address book entity with the type of command to apply to it.
 */
using Sphere10.Framework;
using PhoneSwapper.DataObjects;
using Sphere10.Framework.Android;

namespace PhoneSwapper.Processing
{
    internal class AddressBookCommand
    {
        public AddressBookCommandType CommandType;
        public AddressBookEntity Entity;
    }
}
