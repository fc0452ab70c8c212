/*
 * Extracts column metadata from an ADO.NET data reader's schema table and turns each visible
 * column into a DbColumnInfo, giving one list per result set. GetDbColumnInfo walks every result
 * set of a reader and calls CreateDbColumnInfo for each one. CreateDbColumnInfo asks a chain of
 * virtual per-property readers about each schema row, and derived providers override those readers
 * or the command behavior. GetSchemaItemValue is the shared conversion step and turns DBNull into
 * default values. The list of type names that may not appear in a WHERE clause is built once at
 * construction through GetNotInWhereType and is shared by every IsNotInWhere call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal abstract class ColumnSchemaProvider
    {
        /// <summary>
        /// GetNotInWhereType is virtual and runs from this base constructor, so an override
        /// executes before any derived constructor body and must not depend on fields that body
        /// sets.
        /// </summary>
        public ColumnSchemaProvider(DataContext dataContext)
        {
            _dataContext = dataContext;
            _notInWhereType = this.GetNotInWhereType();
        }

        /// <summary>
        /// The base cannot infer parameters from SQL text and returns a new, empty list on every
        /// call; providers that can describe parameters override this.
        /// </summary>
        public virtual IReadOnlyList<IAdoDbParameter> GetSqlParameterSchema(string sqlText)
        {
            return new List<IAdoDbParameter>();
        }

        /// <summary>
        /// Asynchronous counterpart with the same empty default; the token is not consulted here.
        /// </summary>
        public virtual async Task<IReadOnlyList<IAdoDbParameter>> GetSqlParameterSchemaAsync(string sqlText, CancellationToken cancellationToken)
        {
            return new List<IAdoDbParameter>();
        }

        /// <summary>
        /// SchemaOnly asks the provider for column metadata without producing rows, and KeyInfo
        /// adds key and base-table details such as iskey and basetablename.
        /// </summary>
        protected virtual CommandBehavior GetCommandBehavior()
        {
            return CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo;
        }

        /// <summary>
        /// Result sets that yield no visible columns are left out, so list positions need not match
        /// result-set positions: three result sets where the second has no columns give a list of
        /// two, the first and the third. The first set is read before NextResult because the reader
        /// starts positioned on it.
        /// </summary>
        protected List<List<DbColumnInfo>> GetDbColumnInfo(IDataReader reader)
        {
            List<List<DbColumnInfo>> columnSchemas = new List<List<DbColumnInfo>>();

            var dbColumns = CreateDbColumnInfo(reader);
            if (dbColumns.Count > 0)
                columnSchemas.Add(dbColumns);

            while (reader.NextResult())
            {
                dbColumns = CreateDbColumnInfo(reader);
                if (dbColumns.Count > 0)
                    columnSchemas.Add(dbColumns);
            }

            return columnSchemas;
        }
        /// <summary>
        /// Each row of the schema table describes one column. If the schema table is null, the loop
        /// compares against null, which is false, so an empty list comes back. Every property is
        /// read before the hidden check, so overrides also run for columns that are then discarded.
        /// </summary>
        protected virtual List<DbColumnInfo> CreateDbColumnInfo(IDataReader reader)
        {
            List<DbColumnInfo> columnSchemas = new List<DbColumnInfo>();
            var metaTable = reader.GetSchemaTable();

            for (int i = 0; i < metaTable?.Rows.Count; i++)
            {
                var columnName = ColumnName(metaTable.Rows[i], reader);
                var tableName = ColumnTableName(metaTable.Rows[i], reader);
                var schemaName = ColumnSchemaName(metaTable.Rows[i], reader);
                var ordinal = ColumnOrdinal(metaTable.Rows[i], reader);
                var dataType = ColumnDataType(metaTable.Rows[i], reader);
                bool isKey = IsKey(metaTable.Rows[i], reader);
                bool allowDbNull = AllowDbNull(metaTable.Rows[i], reader);
                bool isExpression = IsExpression(metaTable.Rows[i], reader);
                bool isIdentity = IsIdentity(metaTable.Rows[i], reader);
                bool isHidden = IsHidden(metaTable.Rows[i], reader);
                bool isTimestamp = IsTimestamp(metaTable.Rows[i], reader);
                var dataTypeName = ColumnDataTypeName(metaTable.Rows[i], reader);
                var columnSize = ColumnSize(metaTable.Rows[i], reader);
                var baseColumnName = BaseColumnName(metaTable.Rows[i], reader);
                bool isReadOnly = IsReadOnly(metaTable.Rows[i], reader);
                bool isAliased = IsAliased(metaTable.Rows[i], reader);
                int numericPrecision = NumericPrecision(metaTable.Rows[i], reader);
                int numericScale = NumericScale(metaTable.Rows[i], reader);
                bool isUnique = IsUnique(metaTable.Rows[i], reader);
                bool isNotInWhere = IsNotInWhere(metaTable.Rows[i], reader);

                if (!isHidden)
                {
                    var dataColumn = new DbColumnInfo(
                        ordinal,
                        columnName, dataType, isKey, isIdentity, allowDbNull, isExpression, schemaName,
                        tableName, isTimestamp, dataTypeName, columnSize, baseColumnName, isReadOnly,
                        isAliased, numericPrecision, numericScale, isUnique
                    );

                    // IsNotInWhere is not a constructor argument, so it is set on the new object
                    // afterwards.
                    dataColumn.IsNotInWhere = isNotInWhere;

                    columnSchemas.Add(dataColumn);
                }
            }

            return columnSchemas;
        }

        /// <summary>
        /// Lookup by name in DataColumnCollection falls back to a case-insensitive match, so the
        /// lowercase names used by these getters find schema columns such as ColumnName; each
        /// getter requires its column to exist in the schema table.
        /// </summary>
        protected virtual string ColumnName(DataRow row, IDataReader reader)
        {
            var columnNameColumn = row.Table.Columns["columnname"];
            var columnName = row.ItemArray[columnNameColumn.Ordinal];

            var strColumnName = GetSchemaItemValue<string>(columnName);
            if (!string.IsNullOrWhiteSpace(strColumnName))
            {
                // A name that holds any character other than a letter, digit or underscore is
                // discarded, so an expression column named COUNT(*) at ordinal 2 becomes Compute2;
                // a null or blank name gets the same treatment.
                if (strColumnName.Any(m => !char.IsLetterOrDigit(m) && !'_'.Equals(m)))
                    strColumnName = string.Empty;
            }

            if (string.IsNullOrWhiteSpace(strColumnName))
                strColumnName = "Compute" + ColumnOrdinal(row, reader);

            return strColumnName;
        }

        /// <summary>
        /// A DBNull ordinal comes back as 0 through GetSchemaItemValue.
        /// </summary>
        protected virtual int ColumnOrdinal(DataRow row, IDataReader reader)
        {
            var columnOrdinalColumn = row.Table.Columns["columnordinal"];
            var columnOrdinal = row.ItemArray[columnOrdinalColumn.Ordinal];
            return GetSchemaItemValue<int>(columnOrdinal);
        }

        protected virtual string ColumnSchemaName(DataRow row, IDataReader reader)
        {
            var schemaNameColumn = row.Table.Columns["baseschemaname"];
            var schemaName = row.ItemArray[schemaNameColumn.Ordinal];
            return GetSchemaItemValue<string>(schemaName);
        }

        protected virtual string ColumnTableName(DataRow row, IDataReader reader)
        {
            var tableNameColumn = row.Table.Columns["basetablename"];
            var tableName = row.ItemArray[tableNameColumn.Ordinal];
            return GetSchemaItemValue<string>(tableName);
        }

        protected virtual Type ColumnDataType(DataRow row, IDataReader reader)
        {
            var dataTypeColumn = row.Table.Columns["datatype"];
            var dataType = row.ItemArray[dataTypeColumn.Ordinal];
            // When the schema table leaves datatype empty, the reader's own field type for that
            // ordinal is used instead.
            if (dataType == DBNull.Value)
            {
                var ordinal = ColumnOrdinal(row, reader);
                dataType = reader.GetFieldType(ordinal);
            }

            return GetSchemaItemValue<Type>(dataType);
        }

        protected virtual bool IsKey(DataRow row, IDataReader reader)
        {
            var isKeyColumn = row.Table.Columns["iskey"];
            var isKey = row.ItemArray[isKeyColumn.Ordinal];
            return GetSchemaItemValue<bool>(isKey);
        }

        protected virtual bool AllowDbNull(DataRow row, IDataReader reader)
        {
            var allowDbNullColumn = row.Table.Columns["allowdbnull"];
            var allowDbNull = row.ItemArray[allowDbNullColumn.Ordinal];
            return GetSchemaItemValue<bool>(allowDbNull);
        }

        protected virtual bool IsIdentity(DataRow row, IDataReader reader)
        {
            var isIdentityColumn = row.Table.Columns["isidentity"];
            var isIdentity = row.ItemArray[isIdentityColumn.Ordinal];
            return GetSchemaItemValue<bool>(isIdentity);
        }

        protected virtual bool IsExpression(DataRow row, IDataReader reader)
        {
            var isExpressionColumn = row.Table.Columns["isexpression"];
            var isExpression = row.ItemArray[isExpressionColumn.Ordinal];
            return GetSchemaItemValue<bool>(isExpression);
        }

        protected virtual bool IsHidden(DataRow row, IDataReader reader)
        {
            var isHiddenColumn = row.Table.Columns["ishidden"];
            var isHidden = row.ItemArray[isHiddenColumn.Ordinal];
            return GetSchemaItemValue<bool>(isHidden);
        }

        protected virtual string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            var dataTypeNameColumn = row.Table.Columns["datatypename"];
            var dataTypeName = row.ItemArray[dataTypeNameColumn.Ordinal];
            return GetSchemaItemValue<string>(dataTypeName);
        }

        protected virtual int ColumnSize(DataRow row, IDataReader reader)
        {
            var columnSizeColumn = row.Table.Columns["columnsize"];
            var columnSize = row.ItemArray[columnSizeColumn.Ordinal];
            return GetSchemaItemValue<int>(columnSize);
        }

        /// <summary>
        /// This flag, like read-only and aliased, is not taken from the schema table; the base
        /// reports false and derived providers may override it.
        /// </summary>
        protected virtual bool IsTimestamp(DataRow row, IDataReader reader)
        {
            return false;
        }

        protected virtual string BaseColumnName(DataRow row, IDataReader reader)
        {
            var baseColumnColumn = row.Table.Columns["basecolumnname"];
            var baseColumnName = row.ItemArray[baseColumnColumn.Ordinal];
            return GetSchemaItemValue<string>(baseColumnName);
        }

        protected virtual bool IsReadOnly(DataRow row, IDataReader reader)
        {
            return false;
        }

        protected virtual bool IsAliased(DataRow row, IDataReader reader)
        {
            return false;
        }

        protected virtual bool IsUnique(DataRow row, IDataReader reader)
        {
            var isUniqueColumn = row.Table.Columns["isunique"];
            var isUnique = row.ItemArray[isUniqueColumn.Ordinal];
            return GetSchemaItemValue<bool>(isUnique);
        }

        protected virtual int NumericPrecision(DataRow row, IDataReader reader)
        {
            var numericPrecisionColumn = row.Table.Columns["numericprecision"];
            var numericPrecision = row.ItemArray[numericPrecisionColumn.Ordinal];
            return GetSchemaItemValue<int>(numericPrecision);
        }

        protected virtual int NumericScale(DataRow row, IDataReader reader)
        {
            var numericScaleColumn = row.Table.Columns["numericscale"];
            var numericScale = row.ItemArray[numericScaleColumn.Ordinal];
            return GetSchemaItemValue<int>(numericScale);
        }

        /// <summary>
        /// Primitive CLR types and decimal are always allowed in a WHERE clause and byte arrays
        /// never are. For any other type, the lowercased provider type name decides, matched
        /// against the list from GetNotInWhereType. That list is empty in the base, so such columns
        /// default to false.
        /// </summary>
        protected virtual bool IsNotInWhere(DataRow row, IDataReader reader)
        {
            var dataType = ColumnDataType(row, reader);
            if (dataType.IsPrimitive || dataType == typeof(decimal))
                return false;
            else if (dataType == typeof(byte[]))
                return true;

            var dataTypeName = this.ColumnDataTypeName(row, reader);
            return _notInWhereType.Contains(dataTypeName.ToLower());
        }

        /// <summary>
        /// Overrides should supply lowercase names, because IsNotInWhere lowercases the type name
        /// before the Contains check.
        /// </summary>
        protected virtual IList<string> GetNotInWhereType()
        {
            return new List<string>();
        }

        /// <summary>
        /// DBNull becomes default(TValue): false for flags, 0 for numbers, null for strings and
        /// types. Type values are cast directly, and every other value goes through
        /// ValueConvert.Convert.
        /// </summary>
        protected TValue GetSchemaItemValue<TValue>(object value)
        {
            if (value.GetType() != typeof(DBNull))
            {
                if (typeof(TValue) == typeof(Type))
                    return (TValue)value;

                return RalmeLia.Data.ValueConvert.Convert<TValue>(value);
            }

            return default;
        }

        /// <summary>
        /// Only AdoDbParameter instances are copied; any other IAdoDbParameter implementation is
        /// dropped from the result. Each copy is built through the constructor from the original's
        /// properties, so the executed command receives new objects rather than the caller's.
        /// </summary>
        protected IList<IAdoDbParameter> CloneAdoDbParameter(IEnumerable<IAdoDbParameter> parameters)
        {
            List<IAdoDbParameter> parameterCollection = new List<IAdoDbParameter>();

            foreach (var item in parameters)
            {
                if (item is AdoDbParameter parameter)
                {
                    IAdoDbParameter queryParameter = new AdoDbParameter(parameter.ParameterName, parameter.Value, parameter.ClrType, parameter.Direction, parameter.TypeName, parameter.Precision, parameter.Scale, parameter.Position, parameter.Size, parameter.ArrayBindSize);

                    parameterCollection.Add(queryParameter);
                }
            }

            return parameterCollection;
        }

        /// <summary>
        /// Shared with derived providers for access to the connection, the provider factory and SQL
        /// generation.
        /// </summary>
        protected readonly DataContext _dataContext;
        /// <summary>
        /// Filled once by the constructor and only read afterwards.
        /// </summary>
        protected readonly IList<string> _notInWhereType;
    }
}
