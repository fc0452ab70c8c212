/*
 * Abstract base for a result set that stores the SQL code given at construction, an error text and
 * an exception, and leaves row navigation and value access to subclasses. It maps each column's
 * .NET type, found by index or by name through the abstract GetDataType, to a PbDataType,
 * unwrapping nullable types first.
 */
using System;

namespace PowerScript.Bridge
{
    public abstract class DbResultSet
    {
        /// <summary>
        /// Protected so subclasses can update the code that the virtual SqlCode returns by default.
        /// </summary>
        protected int _sqlCode;
        private string _errorText = "";

        protected DbResultSet(int sqlCode)
        {
            _sqlCode = sqlCode;
        }

        public abstract int RowCount { get; }
        public abstract short ColumnCount { get; }

        public virtual int SqlCode
        {
            get => _sqlCode;
        }

        public string ErrorText
        {
            get => _errorText;
            // Only code in this assembly can set it, and a null assignment is stored as an empty
            // string, so ErrorText never returns null.
            internal set
            {
                _errorText = value ?? string.Empty;
            }
        }

        public Exception? DbException { get; internal set; }

        /// <summary>
        /// Both overloads ask the subclass for the column's type and map it with the private
        /// overload below; for example, a column typed int? gives PbDataType.Long.
        /// </summary>
        public PbDataType GetPbDataType(int columnIndex)
        {
            return GetPbDataType(GetDataType(columnIndex));
        }

        public PbDataType GetPbDataType(string columnName)
        {
            return GetPbDataType(GetDataType(columnName));
        }

        public abstract void Next();

        public abstract void Prior();
        public abstract void First();
        public abstract void Last();

        public abstract Type GetDataType(int columnIndex);
        public abstract Type GetDataType(string columnName);
        public abstract object GetValue(int columnIndex);
        public abstract object GetValue(string columnName);
        public abstract T GetValue<T>(int columnIndex);
        public abstract T GetValue<T>(string columnName);

        /// <summary>
        /// Types are matched by exact equality, so a derived or unlisted type such as byte[] or
        /// TimeSpan returns Unknown; short maps to Int, int to Long, and Guid is reported as
        /// String.
        /// </summary>
        private PbDataType GetPbDataType(Type dataType)
        {
            // GetUnderlyingType returns null for a non-nullable type, so the ?? keeps the type as
            // given; for int? it yields int.
            dataType = Nullable.GetUnderlyingType(dataType) ?? dataType;

            if (dataType == typeof(byte))
            {
                return PbDataType.Byte;
            }

            if (dataType == typeof(sbyte))
            {
                return PbDataType.SByte;
            }

            if (dataType == typeof(short))
            {
                return PbDataType.Int;
            }

            if (dataType == typeof(ushort))
            {
                return PbDataType.UInt;
            }

            if (dataType == typeof(int))
            {
                return PbDataType.Long;
            }

            if (dataType == typeof(uint))
            {
                return PbDataType.ULong;
            }

            if (dataType == typeof(long))
            {
                return PbDataType.LongLong;
            }

            if (dataType == typeof(ulong))
            {
                return PbDataType.ULongLong;
            }

            if (dataType == typeof(float))
            {
                return PbDataType.Real;
            }

            if (dataType == typeof(double))
            {
                return PbDataType.Double;
            }

            if (dataType == typeof(decimal))
            {
                return PbDataType.Decimal;
            }

            if (dataType == typeof(string))
            {
                return PbDataType.String;
            }

            if (dataType == typeof(char))
            {
                return PbDataType.Char;
            }

            if (dataType == typeof(DateTime))
            {
                return PbDataType.DateTime;
            }

            if (dataType == typeof(bool))
            {
                return PbDataType.Boolean;
            }

            if (dataType == typeof(Guid))
            {
                return PbDataType.String;
            }

            return PbDataType.Unknown;
        }

        /// <summary>
        /// Does nothing by default, so calling it on a subclass that does not override it has no
        /// effect.
        /// </summary>
        public virtual void Close() { }
    }
}
