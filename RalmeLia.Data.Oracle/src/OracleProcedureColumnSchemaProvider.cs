using System.Data;

namespace RalmeLia.Data.Oracle
{
    /// <summary>
    /// Oracle 預存程序資料行架構提供器
    /// </summary>
    internal class OracleProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
    {
        /// <summary>
        /// 建構 Oracle 預存程序資料行架構提供器
        /// </summary>
        /// <param name="dataContext">資料內容</param>
        public OracleProcedureColumnSchemaProvider(DataContext dataContext) : base(dataContext) { }

        /// <summary>
        /// 資料行資料類型名稱
        /// </summary>
        /// <param name="row">資料行</param>
        /// <param name="reader">資料讀取器</param>
        /// <returns>資料類型名稱</returns>
        protected override string? ColumnDataTypeName(DataRow row, IDataReader? reader)
        {
            // The type name is read from the live reader by ordinal, not from the schema row, so
            // the name reported is the one the provider gives for that column.
            var columnOrdinal = ColumnOrdinal(row, reader);
            // With no reader there is nothing to ask, so the result is null.
            return reader?.GetDataTypeName(columnOrdinal);
        }
    }
}
