/*
 * Contacts read by the base synchronizer pass through the data source's AggregateContacts before
 * this Android synchronizer returns them.
 */
using System.Collections.Generic;
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.Processing 
{
	public class AndroidAddressBookSyncronizer : DefaultAddressBookSyncronizer
	{
		public AndroidAddressBookSyncronizer (IAddressBookDataSource datasource) : base (datasource)
		{
		}

		protected override IEnumerable<Contact> GetContacts ()
		{
			return DataSource.AggregateContacts(base.GetContacts());
		}
	}
}
