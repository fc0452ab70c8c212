namespace RalmeLia.Data
{
    /// <summary>
    /// The kind of SQL statement being built or run.
    /// </summary>
    public enum SqlStatementType
    {
        Insert,
        Delete,
        Update,
        Select,
        Procedure,
        SqlRaw,
        Condition,
        Function,
        // The names the providers use for Select and SqlRaw.
        Query = Select,
        Raw = SqlRaw
    }
}
