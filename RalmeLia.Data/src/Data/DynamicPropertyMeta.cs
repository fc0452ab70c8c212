/*
 * Describes one property of a dynamic model. It is built either from a database column description
 * or from an index, a name and a CLR type. Both constructors set SaveStrategy to Ignore, and
 * IsBindable is fixed to true.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    internal class DynamicPropertyMeta : IDynamicProperty
    {
        /// <summary>
        /// Key, identity, timestamp and not-in-where flags come from the column. For nullable
        /// columns the DataType goes through DynamicModelHelp.GetPropertyType; otherwise the
        /// column's DataType is used directly.
        /// </summary>
        public DynamicPropertyMeta(string name, DbColumnInfo column)
        {
            Name = name;
            Index = column.ColumnOrdinal;
            IsNotInWhere = column.IsNotInWhere;
            TypeName = column.TypeName;
            IsNullable = column.IsNullable;
            MappedColumn = column.ColumnName;
            IsKey = column.IsPrimaryKey;
            IsIdentity = column.IsIdentity;
            MappedColumn = column.ColumnName;
            IsTimestamp = column.IsTimestamp;
            SaveStrategy = SaveStrategy.Ignore;
            DataType = column.IsNullable ? DynamicModelHelp.GetPropertyType(column.DataType) : column.DataType;
        }

        /// <summary>
        /// Without column information, the mapped column is the property name. Key, identity,
        /// timestamp and TypeName keep their defaults.
        /// </summary>
        public DynamicPropertyMeta(int index, string name, Type type)
        {
            Name = name;
            DataType = type;
            Index = index;
            IsNullable = type.IsNullable();
            MappedColumn = Name;
            SaveStrategy = SaveStrategy.Ignore;
        }

        public int Index { get; }

        public string Name { get; }

        public Type DataType { get; }

        public bool IsNullable { get; }

        public bool IsBindable => true;

        public string MappedColumn { get; protected set; }

        public bool IsKey { get; protected set; }

        public bool IsIdentity { get; protected set; }

        public bool IsConcurrencyCheck { get; protected set; }

        public SaveStrategy SaveStrategy { get; protected set; }

        public bool IsNotInWhere { get; }

        public bool IsTimestamp { get; protected set; }

        public bool HasConversion { get; set; }

        public ValueConverter ValueConverter { get; set; }

        public string TypeName { get; }
    }
}
