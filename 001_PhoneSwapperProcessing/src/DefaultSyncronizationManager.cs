/*
 * Moves synchronization items (only address books are handled) between the device, local temp
 * files and Parse cloud storage. Uploading writes the item as XML to a temp file, compresses it
 * with a password derived from the username, stores it as a ParseFile, then saves a
 * SyncronizationItemDescription object that points at that file. Downloading fetches the file by
 * URL, decompresses it and reads the XML back, while listing maps the stored description objects.
 * Device reads and writes go through the injected address book synchronizer. All public methods
 * except SyncronizeWithDevice first require a logged-on Parse user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sphere10.Framework;
using Parse;
using PhoneSwapper.DataObjects;
using Tools;

namespace PhoneSwapper.Processing
{
    public class DefaultSyncronizationManager : ISyncronizationManager
    {
		private readonly IAddressBookSyncronizer _addressBookSyncronizer;
		private IProgressLogger _progressLogger;

		public DefaultSyncronizationManager (IAddressBookSyncronizer addressBookSyncronizer, IProgressLogger progressLogger)
		{
			_addressBookSyncronizer = addressBookSyncronizer;
			_progressLogger = progressLogger;
		}

		public async Task<IEnumerable<SyncronizationItemDescription>> GetAvailableSyncronizationItems ()
		{
			ValidateUserLoggedOn();
			// No filter is applied, so every description the query returns is listed.
			var query = ParseObject.GetQuery("SyncronizationItemDescription");
			var items = await query.FindAsync();
			// A null result yields an empty sequence rather than null.
			if (items == null)
				return Enumerable.Empty<SyncronizationItemDescription>();

			// ItemType is unboxed to long before the enum cast because a boxed number can only be
			// unboxed to its exact type; ToArray maps the results once, before returning.
			return items
				.Select(item => new SyncronizationItemDescription
				{
					CreatedOnUTC = (DateTime)item["CreatedOnUTC"],
					ItemType = (SyncronizationItemType)(long)item["ItemType"],
					FileUrl = item.Get<ParseFile>("File").Url,
				})
				.ToArray();
		}

        public async Task UploadSyncronizationItem(SyncronizationItem item)
        {
            ValidateUserLoggedOn();

            // Save locally to reduce risk of memory errors
            var tempFile = System.IO.Path.GetTempFileName();
            // Two distinct temp files are needed: the first holds the plain XML, the second the
            // compressed output.
            var tempFile2 = System.IO.Path.GetTempFileName();
            System.Diagnostics.Debug.Assert(tempFile != tempFile2);
            ParseFile parseFile;
            try
            {
                XmlProvider.WriteToFile(tempFile, item, System.IO.FileMode.Create);
                Tools.FileSystem.CompressFile(tempFile, tempFile2, GetFilePassword());

                // The stream stays open across SaveAsync so the upload can read the compressed
                // file.
                using (var stream = new System.IO.FileStream(tempFile2, System.IO.FileMode.Open))
                {
                    parseFile = new ParseFile(GenerateServerFilename(item.ItemType), stream);
                    await parseFile.SaveAsync();
                }
            }
            finally
            {
                // Delete local files whether or not the save to the server succeeded
                System.IO.File.Delete(tempFile);
                System.IO.File.Delete(tempFile2);
            }

            // This runs only after the file upload succeeded; any failure above throws before a
            // description is created.
            var parseItem = new ParseObject("SyncronizationItemDescription");
            parseItem["ItemType"] = (int)item.ItemType;
            parseItem["CreatedOnUTC"] = DateTime.UtcNow;
            parseItem["File"] = parseFile;
            // The ACL is built from the current user, so the description is tied to the uploader.
            parseItem.ACL = new ParseACL(ParseUser.CurrentUser);
            await parseItem.SaveAsync();
        }

        public async Task<SyncronizationItem> DownloadSyncronizationItem(SyncronizationItemDescription item)
        {
            ValidateUserLoggedOn();

            var tempFile = System.IO.Path.GetTempFileName();
            var tempFile2 = System.IO.Path.GetTempFileName();

            try
            {
                // The downloaded bytes are written to the first temp file, and the HTTP stream and
                // client are disposed before decompression starts.
                using (var httpClient = new System.Net.Http.HttpClient())
                using (var parseFileStream = await httpClient.GetStreamAsync(item.FileUrl))
                    await Task.Run(() => Tools.Streams.WriteStreamToFile(parseFileStream, tempFile, System.IO.FileMode.Create));
				// A null password is passed when the URL ends with "unencrypted"; otherwise the
				// same username-based password used at upload is applied.
				await Task.Run(() => Tools.FileSystem.DecompressFile(tempFile, tempFile2, item.FileUrl.ToString().EndsWith("unencrypted") ? null : GetFilePassword()));
                switch (item.ItemType)
                {
                    case SyncronizationItemType.AddressBook:
				        // The XML is fully read before the finally block deletes both temp files.
				        return await Task.Run (() => XmlProvider.ReadFromFile<AddressBook> (tempFile2));
                    default:
                        throw new NotImplementedException("{09EE74DE-DC29-4963-8496-2892392CAC3D}");
                }
            }
            finally
            {
                System.IO.File.Delete(tempFile);
                System.IO.File.Delete(tempFile2);
            }
        }

        public async Task SyncronizeWithDevice(SyncronizationItem syncronizationItem)
        {
            if (syncronizationItem == null)
                throw new ArgumentNullException("syncronizationItem");

            switch (syncronizationItem.ItemType)
            {
                case SyncronizationItemType.AddressBook:
                    // The cast assumes an AddressBook item type means an AddressBook instance; a
                    // mismatch throws InvalidCastException.
                    await SyncronizeAddressBook((AddressBook)syncronizationItem);
                    break;
                default:
                    throw new NotImplementedException("{D8C2087F-3212-4D0E-B939-979B2BFEEB18}");
            }
        }

        public async Task<SyncronizationItem> GetSyncronizationItemFromDevice(SyncronizationItemType itemType)
        {
            ValidateUserLoggedOn();

            switch (itemType)
            {
                case SyncronizationItemType.AddressBook:
                    return await GetAddressBook();
                default:
                    throw new NotImplementedException("{8545BE21-7DE1-42C9-B6DF-F0D0B9E35EB6}");
            }
        }

        /// <summary>
        /// For username "alice" this gives "AddressBook-alice.encrypted"; being virtual, subclasses
        /// can change the server name.
        /// </summary>
        protected virtual string GenerateAddressBookFilename()
        {
            return string.Format("AddressBook-{0}.encrypted", ParseUser.CurrentUser.Username);
        }

        protected virtual async Task<AddressBook> GetAddressBook()
        {
			// Subclasses can override this to read the device address book differently.
			return await _addressBookSyncronizer.GetAddressBookAsync ();
        }

        protected virtual async Task SyncronizeAddressBook(AddressBook addressBook)
        {
			await _addressBookSyncronizer.SyncronizeAddressBookAsync (addressBook);
        }


        /// <summary>
        /// Needed because file names and passwords are built from ParseUser.CurrentUser.Username.
        /// </summary>
        private void ValidateUserLoggedOn()
        {
            if (ParseUser.CurrentUser == null)
                throw new Exception("User not logged on");
        }

        /// <summary>
        /// Unsupported item types throw here, inside the upload's try block, so the temp files are
        /// still deleted.
        /// </summary>
        private string GenerateServerFilename(SyncronizationItemType itemType)
        {
            switch (itemType)
            {
                case SyncronizationItemType.AddressBook:
                    return GenerateAddressBookFilename();
                default:
                    throw new NotImplementedException("{E9D8F6C9-1973-4850-B421-AD3BD9804DA8}");
            }
        }

        private string GetFilePassword()
        {
            // Uppercasing makes the password independent of username case, so "alice" and "Alice"
            // yield the same password.
            var username = ParseUser.CurrentUser.Username.ToUpperInvariant();
            return string.Format("{0}YOUR_FILE_PASSWORD_SALT{0}", username, username);
        }
    }
}
