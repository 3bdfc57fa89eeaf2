// Stand-in for Mono.Android's ContentResolver: the phone's contacts provider, kept in Android's contacts2.db (SQLite) in the phone's storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Database;
using Microsoft.Data.Sqlite;
using Uri = Android.Net.Uri;

namespace Android.Content {
    public class ContentResolver {
        const string Schema = @"
CREATE TABLE IF NOT EXISTS contacts (_id INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE IF NOT EXISTS raw_contacts (_id INTEGER PRIMARY KEY AUTOINCREMENT, contact_id INTEGER REFERENCES contacts(_id),
    account_name TEXT, account_type TEXT, deleted INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS data (_id INTEGER PRIMARY KEY AUTOINCREMENT, raw_contact_id INTEGER NOT NULL REFERENCES raw_contacts(_id), mimetype TEXT,
    data1 TEXT, data2 TEXT, data3 TEXT, data4 TEXT, data5 TEXT, data6 TEXT, data7 TEXT, data8 TEXT,
    data9 TEXT, data10 TEXT, data11 TEXT, data12 TEXT, data13 TEXT, data14 TEXT, data15 TEXT);
CREATE INDEX IF NOT EXISTS data_raw_contact_id ON data (raw_contact_id);
CREATE VIEW IF NOT EXISTS raw_contacts_entity AS
SELECT r._id AS _id, r.contact_id AS contact_id, r.deleted AS deleted, r.account_name AS account_name, r.account_type AS account_type,
    d._id AS data_id, r._id AS raw_contact_id, d.mimetype AS mimetype,
    d.data1 AS data1, d.data2 AS data2, d.data3 AS data3, d.data4 AS data4, d.data5 AS data5, d.data6 AS data6, d.data7 AS data7, d.data8 AS data8,
    d.data9 AS data9, d.data10 AS data10, d.data11 AS data11, d.data12 AS data12, d.data13 AS data13, d.data14 AS data14, d.data15 AS data15
FROM raw_contacts r LEFT JOIN data d ON d.raw_contact_id = r._id;";

        readonly string _databasePath;

        public ContentResolver() {
            _databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                "com.android.providers.contacts", "databases", "contacts2.db");
        }

        /// <summary>
        /// Unlike Android, which hands the URI to the provider of its authority, this resolver
        /// knows only the raw_contacts, data and raw_contact_entities paths, and TableOf throws
        /// NotSupportedException for any other; a null sortOrder becomes _id, or _id, data_id for
        /// the entity view.
        /// </summary>
        public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) {
            var table = TableOf(uri);
            var sql = "SELECT " + (projection == null ? "*" : string.Join(", ", projection)) + " FROM " + table
                + (string.IsNullOrEmpty(selection) ? "" : " WHERE " + NumberParameters(selection))
                + " ORDER BY " + (sortOrder ?? (table == "raw_contacts_entity" ? "_id, data_id" : "_id"));
            using (var connection = Open())
            using (var command = connection.CreateCommand()) {
                command.CommandText = sql;
                // Android binds selectionArgs to the ?s in order, as strings.
                for (var i = 0; i < (selectionArgs?.Length ?? 0); i++)
                    command.Parameters.AddWithValue("?" + (i + 1), selectionArgs[i]);
                using (var reader = command.ExecuteReader())
                    return new SqliteCursor(reader);
            }
        }

        // All operations run in one transaction: either the whole batch is written or none of it.
        public ContentProviderResult[] ApplyBatch(string authority, IList<ContentProviderOperation> operations) {
            // The authority argument is ignored here, where Android uses it to choose the provider
            // that runs the batch.
            var results = new ContentProviderResult[operations.Count];
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction()) {
                for (var i = 0; i < operations.Count; i++) {
                    var operation = operations[i];
                    var values = new Dictionary<string, object>(operation.Values);
                    foreach (var reference in operation.ValueBackReferences)
                        values[reference.Key] = long.Parse(results[reference.Value].Uri.LastPathSegment);
                    var table = TableOf(operation.Uri);
                    // Android's aggregator gives every new raw contact an aggregate contact.
                    if (table == "raw_contacts")
                        values["contact_id"] = Insert(transaction, "contacts", new Dictionary<string, object>());
                    results[i] = new ContentProviderResult(Uri.Parse(operation.Uri + "/" + Insert(transaction, table, values)));
                }
                transaction.Commit();
            }
            return results;
        }

        static long Insert(SqliteTransaction transaction, string table, Dictionary<string, object> values) {
            using (var command = transaction.Connection.CreateCommand()) {
                command.Transaction = transaction;
                command.CommandText = "INSERT INTO " + table + (values.Count == 0 ? " DEFAULT VALUES"
                    : " (" + string.Join(", ", values.Keys) + ") VALUES (" + string.Join(", ", values.Keys.Select((k, i) => "$p" + i)) + ")")
                    + " RETURNING _id";
                var index = 0;
                foreach (var value in values.Values)
                    command.Parameters.AddWithValue("$p" + index++, value ?? DBNull.Value);
                return (long)command.ExecuteScalar();
            }
        }

        // Microsoft.Data.Sqlite binds by name only, so each bare ? outside quotes becomes ?1, ?2, ...: the numbers SQLite gives them anyway.
        static string NumberParameters(string selection) {
            var sql = new StringBuilder();
            var quote = '\0';
            var count = 0;
            foreach (var c in selection) {
                if (quote != '\0') {
                    if (c == quote)
                        quote = '\0';
                } else if (c == '\'' || c == '"') {
                    quote = c;
                } else if (c == '?') {
                    sql.Append('?').Append(++count);
                    continue;
                }
                sql.Append(c);
            }
            return sql.ToString();
        }

        static string TableOf(Uri uri) {
            switch (uri.LastPathSegment) {
                case "raw_contacts": return "raw_contacts";
                case "data": return "data";
                case "raw_contact_entities": return "raw_contacts_entity";
                default: throw new NotSupportedException("Unknown contacts URI " + uri);
            }
        }

        // The contacts provider is part of the phone: its database is there once the phone runs an app.
        internal static void CreateDatabase() {
            new ContentResolver().Open().Dispose();
        }

        SqliteConnection Open() {
            Directory.CreateDirectory(Path.GetDirectoryName(_databasePath));
            // No pooling: nothing holds the file open between calls, so a test may delete the phone's storage.
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _databasePath, Pooling = false }.ToString());
            connection.Open();
            using (var command = connection.CreateCommand()) {
                command.CommandText = Schema;
                command.ExecuteNonQuery();
            }
            return connection;
        }
    }
}
