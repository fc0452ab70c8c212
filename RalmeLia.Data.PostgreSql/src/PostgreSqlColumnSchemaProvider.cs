/*
 * Adjusts how PostgreSQL column schema rows are read by overriding four base checks. Read-only and
 * auto-increment flags come from the schema row's "isreadonly" and "isautoincrement" columns. A
 * BitArray column of size 1 is reported as bool, and columns with no base table name are treated
 * as nullable.
 */
using System;
using System.Collections;
using System.Data;

namespace RalmeLia.Data.PostgreSql
{
    /// <summary>
    /// PostgreSql 列架构提供者
    /// </summary>
    internal class PostgreSqlColumnSchemaProvider : SqlColumnSchemaProvider
    {
        /// <summary>
        /// PostgreSql 列架构提供者构造函数
        /// </summary>
        /// <param name="context"></param>
        public PostgreSqlColumnSchemaProvider(DataContext context)
            : base(context) { }

        /// <summary>
        /// 额外的处理属性是否可 null
        /// </summary>
        protected override bool IsExtraHandleNullable => true;

        /// <summary>
        /// 列是否只读
        /// </summary>
        /// <param name="row"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected override bool IsReadOnly(DataRow row, IDataReader reader)
        {
            // The schema table must contain an "isreadonly" column, because the
            // DataColumnCollection indexer returns null for an unknown name and reading Ordinal on
            // that null then throws.
            var col = row.Table.Columns["isreadonly"];
            var result = row.ItemArray[col!.Ordinal];
            return GetSchemaItemValue<bool>(result);
        }

        /// <summary>
        /// 列是否为标识（自增）
        /// </summary>
        /// <param name="row"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected override bool IsIdentity(DataRow row, IDataReader reader)
        {
            // A true base answer is returned as is. Only a false base result falls back to the
            // row's "isautoincrement" flag, so either source can mark the column as identity.
            var isIdentity = base.IsIdentity(row, reader);
            if (!isIdentity)
            {
                var col = row.Table.Columns["isautoincrement"];
                var result = row.ItemArray[col!.Ordinal];
                return GetSchemaItemValue<bool>(result);
            }
            else
            {
                return isIdentity;
            }

        }

        /// <summary>
        /// 列数据类型
        /// </summary>
        /// <param name="row"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected override Type ColumnDataType(DataRow row, IDataReader reader)
        {
            var dataType = base.ColumnDataType(row, reader);
            if (dataType == typeof(BitArray))//转换bool类型
            {
                // Only a size of exactly 1 is converted. A BitArray column of size 8 keeps
                // BitArray.
                if (ColumnSize(row, reader) == 1)
                {
                    return typeof(bool);
                }
            }
            return dataType;
        }

        /// <summary>
        /// 是否允许 null，重写以跳过视图
        /// </summary>
        /// <param name="row"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected override bool AllowDbNull(DataRow row, IDataReader reader)
        {
            // A null, empty or whitespace table name returns true without asking the base, so such
            // columns are always reported nullable.
            if (string.IsNullOrWhiteSpace(ColumnTableName(row, reader)))
            {
                return true;
            }
            return base.AllowDbNull(row, reader);
        }
    }
}
