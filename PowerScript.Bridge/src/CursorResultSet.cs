/*
 * Presents a forward-only sequence of DynamicModel rows as a scrollable result set by caching
 * every row read so far. Next moves through the cache and pulls a new row from the enumerator only
 * past its end. Prior, First and Last move within the cache, and Last first reads the rest of the
 * sequence. The inherited _sqlCode tracks the outcome: 0 for a current row, 100 after moving past
 * either end, and -1 after Close, which also makes First and Last do nothing. Value reads use the
 * cached row at _currentRow and return null or default when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace PowerScript.Bridge
{
    internal class CursorResultSet : DbResultSet
    {
        /// <summary>
        /// -1 means there is no current row. The value is an index into _models, not a position in
        /// the underlying query.
        /// </summary>
        private int _currentRow = -1;
        /// <summary>
        /// Set once the enumerator is exhausted, so further Next calls return early instead of
        /// calling MoveNext again; First and Last clear it.
        /// </summary>
        private bool _pastEnd;
        private readonly IEnumerator<DynamicModel> _query;
        private readonly IList<DynamicModel> _models;

        internal CursorResultSet(IEnumerator<DynamicModel> query, int sqlCode)
            : base(sqlCode)
        {
            _query = query;
            _models = new List<DynamicModel>();
        }

        public override int RowCount
        {
            // Not available, because rows are only known as they are read.
            get { throw new NotSupportedException(); }
        }

        public override short ColumnCount
        {
            get
            {
                // Uses the enumerator's current item rather than the cached row at _currentRow,
                // and gives 0 when that item is null.
                if (_query.Current != null)
                    return (short)_query.Current.PropertyCount;
                return 0;
            }
        }

        public override void Next()
        {
            if (_pastEnd)
                return;
            _currentRow++;
            // Moving forward inside rows already cached, after Prior or First, serves them again
            // without touching the enumerator.
            if (_currentRow >= 0 && _currentRow < _models.Count)
            {
                _sqlCode = 0;
                return;
            }

            // Past the cache, one more row is fetched and appended, so _currentRow again equals
            // the last cache index.
            if (_query.MoveNext())
            {
                _sqlCode = 0;
                _models.Add(_query.Current);
                return;
            }

            // End of data: there is no current row, the code is 100, and later Next calls do
            // nothing until First or Last reset _pastEnd.
            _currentRow = -1;
            _sqlCode = 100;
            _pastEnd = true;
        }

        public override void Prior()
        {
            // Only steps back through the cache. Going below row 0 reports 100 and leaves no
            // current row for value reads.
            _currentRow--;
            if (_currentRow < 0)
            {
                _sqlCode = 100;
                return;
            }
            _sqlCode = 0;
        }

        public override void Last()
        {
            // Does nothing once the set is closed.
            if (_sqlCode < 0)
                return;

            // Drains the enumerator into the cache; Next ends the loop by setting 100 at the end.
            // The set is then placed on the last cached row with _pastEnd cleared, so Prior can
            // walk back from there.
            while (_sqlCode == 0)
                Next();
            if (_models.Count > 0)
            {
                _currentRow = _models.Count - 1;
                _sqlCode = 0;
                _pastEnd = false;
            }
        }

        public override void First()
        {
            if (_sqlCode < 0)
                return;

            // Only rows already cached can be reached, so with an empty cache nothing changes.
            if (_models.Count > 0)
            {
                _currentRow = 0;
                _sqlCode = 0;
                _pastEnd = false;
            }
        }

        public override object GetValue(int columnIndex)
        {
            if (_currentRow < 0)
                return null;
            return _models[_currentRow].GetValue(columnIndex);
        }

        public override object GetValue(string columnName)
        {
            if (_currentRow < 0)
                return null;
            return _models[_currentRow].GetValue(columnName);
        }

        public override T GetValue<T>(int columnIndex)
        {
            if (_currentRow < 0)
                return default(T);
            return _models[_currentRow].GetValue<T>(columnIndex);
        }

        public override T GetValue<T>(string columnName)
        {
            if (_currentRow < 0)
                return default(T);
            return _models[_currentRow].GetValue<T>(columnName);
        }

        public override void Close()
        {
            // Disposes the enumerator; the -1 code then blocks First and Last.
            _query.Dispose();
            _currentRow = -1;
            _sqlCode = -1;
        }

        public override Type GetDataType(int columnIndex)
        {
            return _models[_currentRow].Properties[columnIndex].DataType;
        }

        public override Type GetDataType(string columnName)
        {
            // Column names match case-insensitively, and an unknown name throws
            // InvalidOperationException.
            var property = _models[_currentRow].Properties.Where(o => o.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
            if (property == null)
                throw new InvalidOperationException("Invalid column name: " + columnName);

            return property.DataType;
        }
    }
}
