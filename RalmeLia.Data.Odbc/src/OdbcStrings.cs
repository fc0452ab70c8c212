namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Messages of the ODBC providers.
    /// </summary>
    public static class OdbcStrings
    {
        /// <summary>
        /// The message for a data type that cannot be used without qualification.
        /// </summary>
        public static string UnqualifiedDataType(object dataType)
            => string.Format("Data type '{0}' cannot be used without a length or precision.", dataType);
    }
}
