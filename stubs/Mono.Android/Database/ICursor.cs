// Stand-in for Mono.Android's ICursor: the rows a ContentResolver query answered, read one row at a time.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace Android.Database {
    /// <summary>
    /// Copies a query's rows into memory as text and walks them by a position that starts before
    /// the first row.
    /// </summary>
    public interface ICursor : IDisposable {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
    }

    // Reads all of a query's rows into memory at once, as text (SQLite turns numbers into text as Android's cursor does).
    internal class SqliteCursor : ICursor {
        readonly string[] _columns;
        readonly List<string[]> _rows = new List<string[]>();
        int _position = -1;

        internal SqliteCursor(SqliteDataReader reader) {
            _columns = new string[reader.FieldCount];
            for (var i = 0; i < _columns.Length; i++)
                _columns[i] = reader.GetName(i);
            while (reader.Read()) {
                var row = new string[_columns.Length];
                for (var i = 0; i < row.Length; i++)
                    row[i] = reader.IsDBNull(i) ? null : reader.GetString(i);
                _rows.Add(row);
            }
        }

        public int Count => _rows.Count;

        public bool MoveToFirst() {
            _position = 0;
            return _position < _rows.Count;
        }

        public bool MoveToNext() {
            if (_position < _rows.Count)
                _position++;
            return _position < _rows.Count;
        }

        public int GetColumnIndex(string columnName) {
            return Array.FindIndex(_columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        }

        public string GetString(int columnIndex) {
            // Reading before MoveToFirst or past the end throws ArgumentOutOfRangeException here,
            // where Android throws CursorIndexOutOfBoundsException.
            return _rows[_position][columnIndex];
        }

        public int GetInt(int columnIndex) {
            int value;
            return int.TryParse(_rows[_position][columnIndex], out value) ? value : 0;
        }

        public void Dispose() {
        }
    }
}
