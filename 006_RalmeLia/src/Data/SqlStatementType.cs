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
        Function
    }
}
