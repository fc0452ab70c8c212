/*
 * Parses MySQL procedure call text. It supplies the MySQL routine tokenizer and returns false for
 * IsNeedAppendReturnParameter, so the base parser is not told to add a return-value parameter.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlProcedureSyntaxParser : ProcedureSyntaxParser
    {
        public MySqlProcedureSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <inheritdoc />
        protected override bool IsNeedAppendReturnParameter
        {
            get => false;
        }

        /// <inheritdoc />
        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new MySqlRoutineSyntaxTokenizer(sqlText, helper);
        }

    }
}
