/*
 * Reports result-column types for PostgreSQL procedures, keeping the type the base class derives
 * except that a BitArray column of size 1 is reported as bool.
 */
using System;
using System.Collections;
using System.Data;

namespace RalmeLia.Data.PostgreSql
{
    /// <summary>
    /// PostgreSql 过程列架构提供者
    /// </summary>
    internal class PostgreSqlProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
    {
        /// <summary>
        /// PostgreSql 过程列架构提供者构造函数
        /// </summary>
        /// <param name="dataContext"></param>
        public PostgreSqlProcedureColumnSchemaProvider(DataContext dataContext)
            : base(dataContext) { }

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
                // Size 1 is the only converted case. A BitArray column of size 8 stays BitArray.
                if (ColumnSize(row, reader) == 1)
                {
                    return typeof(bool);
                }
            }

            return dataType;
        }
    }
}
