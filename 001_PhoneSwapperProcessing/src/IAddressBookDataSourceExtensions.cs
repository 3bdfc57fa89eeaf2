/*
 * Extension helpers on IAddressBookDataSource for formatting dates and names and for merging
 * contacts that share an aggregate ID. None of them reads the data source argument; it serves only
 * as the receiver. AggregateContacts splits contacts into those with and without an AggregateID,
 * merges each group of the first kind into a single Contact, and returns the merged contacts
 * followed by the unmerged ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PhoneSwapper.DataObjects;
using Sphere10.Framework;

namespace PhoneSwapper.Processing {
    public static class IAddressBookDataSourceExtensions {

        public static string FormatDateTimeString(this IAddressBookDataSource addressBookDataSource, DateTime dateTime) {
            // Rebuilding the DateTime drops the milliseconds and the Kind, so ".fff" always prints
            // "000". The space after the colon is part of the custom format, so the output starts
            // with a space.
            return string.Format("{0: yyyy-MM-dd HH:mm:ss.fff}", new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, DateTimeKind.Unspecified));
        }

        public static string FormatDateString(this IAddressBookDataSource addressBookDataSource, DateTime dateTime) {
           // Only the date parts are printed, with the same leading space as FormatDateTimeString.
           return string.Format("{0: yyyy-MM-dd}", new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, DateTimeKind.Unspecified));
        }

        /// <summary>
        /// Joins the non-empty parts with single spaces, so ("Ann", null, "Lee") gives "Ann Lee"
        /// and three empty parts give "". Whitespace-only parts are not null-or-empty, so they are
        /// kept.
        /// </summary>
        public static string FormatContactName(this IAddressBookDataSource addressBookDataSource, string firstName, string middleName, string lastName) {	
			var sb = new StringBuilder();
			
			if (!String.IsNullOrEmpty(firstName)) {
				sb.Append(firstName);
			}

            if (!String.IsNullOrEmpty(middleName)) {
                if (sb.Length > 0)
                    sb.Append(' ');
                sb.Append(middleName);
            }

            if (!String.IsNullOrEmpty(lastName)) {
                if (sb.Length > 0)
                    sb.Append(' ');
                sb.Append(lastName);
            }

            return sb.ToString();
        }

        public static IEnumerable<Contact> AggregateContacts(this IAddressBookDataSource addressBookDataSource, IEnumerable<Contact> contacts) {
			// The queries are deferred, and contacts is enumerated again by Except and by the
			// final Union.
			var allUnaggregatedContacts = contacts.Where(c => String.IsNullOrWhiteSpace(c.AggregateID));

			// Each group merges its members: non-blank IDs are joined with " | " (for example "12
			// | 40"), the collections are concatenated, the first non-blank name, prefix and
			// suffix win, and notes are joined with blank lines. ContactType comes from the first
			// member of the group. Except is a set operation, so equal contacts are also
			// de-duplicated.
			var allAggregatedContacts = contacts
				.Except(allUnaggregatedContacts)
				.GroupBy(c => c.AggregateID)
				.Select(g => new Contact { 
					ID = g.Where(c => !String.IsNullOrWhiteSpace(c.ID)).Select(c => c.ID).ToDelimittedString(" | "),
					AggregateID = g.Key,
                    Addresses = g.SelectMany(c => c.Addresses).ToArray(),
                    ContactType = g.First().ContactType,					
					Emails = g.SelectMany(c => c.Emails).ToArray(),
					Events = g.SelectMany(c => c.Events).ToArray(),
					FirstName = g.Select(c => c.FirstName).FirstOrDefault(fname => !String.IsNullOrWhiteSpace(fname)),
					MiddleName = g.Select(c => c.MiddleName).FirstOrDefault(mname => !String.IsNullOrWhiteSpace(mname)),
					LastName = g.Select(c => c.LastName).FirstOrDefault(lname => !String.IsNullOrWhiteSpace(lname)),
					Notes = g.Where(c => !String.IsNullOrWhiteSpace(c.Notes)).Select(c => c.Notes).ToDelimittedString(Environment.NewLine + Environment.NewLine),
					Organizations = g.SelectMany(c => c.Organizations).ToArray(),
					PhoneNumbers = g.SelectMany(c => c.PhoneNumbers).ToArray(),
					Prefix = g.Select(c => c.Prefix).FirstOrDefault(p => !String.IsNullOrWhiteSpace(p)),
					Suffix = g.Select(c => c.Suffix).FirstOrDefault(s => !String.IsNullOrWhiteSpace(s)),
					Urls = g.SelectMany(c => c.Urls).ToArray()
				});
			
			// Union yields the merged contacts first and drops any duplicates under default
			// equality.
			return allAggregatedContacts.Union(allUnaggregatedContacts);
		}
    }
}
