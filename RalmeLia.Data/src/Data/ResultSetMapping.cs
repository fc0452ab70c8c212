namespace RalmeLia.Data
{
    /// <summary>
    ///     Enumerates the different types of result set that can be mapped.
    /// </summary>
    public enum ResultSetMapping
    {
        /// <summary>
        ///     No result set consumed because no results are being retrieved.
        /// </summary>
        NoResultSet,

        /// <summary>
        ///     A result set is consumed (even though it is not used) so that the next result
        ///     is at the correct position. More result sets after this one.
        /// </summary>
        SelectAndNotLastInResultSet,

        /// <summary>
        ///     A row count result set is used to check the number of rows affected.
        ///     More result sets after this one.
        /// </summary>
        RowCountAndNotLastInResultSet,

        /// <summary>
        ///     A result set is consumed (even though it is not used) so that the next result
        ///     is at the correct position. There are no more result sets after this one.
        /// </summary>
        SelectAndLastInResultSet,

        /// <summary>
        ///     A row count result set is used to check the number of rows affected.
        ///     There are no more result sets after this one.
        /// </summary>
        RowCountAndLastInResultSet,

        // The names the providers use for the same cases.
        NoResults = NoResultSet,
        LastInResultSet = SelectAndLastInResultSet,
        AffectedResultSet = SelectAndLastInResultSet,
        RowsAffectedOnly = RowCountAndLastInResultSet,
        AffectedCount = RowCountAndLastInResultSet,
        ResultSetWithRowsAffectedOnly = RowCountAndLastInResultSet,
    }
}
