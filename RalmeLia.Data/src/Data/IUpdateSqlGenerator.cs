/*
 * Declares how an update batch is written. Each Append method adds one statement to a shared
 * StringBuilder, given a position, and returns a ResultSetMapping for that statement. The mapping
 * tells whether the statement consumes no result set, a select result or a row-count result, and
 * whether more result sets follow. A batch header and next-sequence-value SQL can also be
 * appended, or the sequence SQL can be produced as a standalone string.
 */
namespace RalmeLia.Data
{
    using System.Text;

    internal interface IUpdateSqlGenerator
    {
        ResultSetMapping AppendRawUpdateSql(StringBuilder sqlStringBuilder, string rawUpdateSql, int sqlPosition);
        ResultSetMapping AppendDeleteSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition);
        ResultSetMapping AppendInsertSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition);
        ResultSetMapping AppendUpdateSql(StringBuilder sqlStringBuilder, ModelUpdateInfo modelUpdateInfo, int sqlPosition);
        string GenerateNextSequenceValueSql(string name, string schema);
        void AppendNextSequenceValueSql(StringBuilder sqlStringBuilder, string name, string schema);
        void AppendBatchHeader(StringBuilder sqlStringBuilder);
    }
}
