using System.Text;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Save SQL of the ODBC dialects. ODBC has no portable way to select the affected row count,
    /// so no count query is added; a generated key is read back through @@IDENTITY.
    /// </summary>
    internal abstract class OdbcUpdateSqlGeneratorBase : UpdateSqlGenerator
    {
        protected OdbcUpdateSqlGeneratorBase(OdbcSqlGenerationHelperBase sqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlGenerationHelper)
        {
        }

        protected override void AppendIdentityWhereCondition(StringBuilder sqlStringBuilder, ColumnModification columnModification)
        {
            SqlGenerationHelper.DelimitIdentifier(sqlStringBuilder, columnModification.MappedColumn);
            sqlStringBuilder.Append(" = @@IDENTITY");
        }

        /// <summary>
        /// The re-read is not limited by a row count: the key conditions alone find the row.
        /// </summary>
        protected override void AppendRowsAffectedWhereCondition(StringBuilder sqlStringBuilder, int expectedRowsAffected)
        {
            sqlStringBuilder.Append("1 = 1");
        }
    }
}
