namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// Reads DB2 procedure and function calls with the standard routine rules.
    /// </summary>
    internal class DB2RoutineSyntaxTokenizer : RoutineSyntaxTokenizer
    {
        public DB2RoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper) : base(sqlText, helper)
        {
        }
    }
}
