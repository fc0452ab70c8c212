namespace DallaVo.Data.AspNetCore
{
    internal static partial class DwUpdateResultAdapter
    {
        /// <summary>
        /// The UpdateEnd event's counts (rows inserted, updated, deleted) of a save, or for a failed
        /// one the DBError event's entries in the form that a retrieve result gives them.
        /// </summary>
        private static void SetEvent(DwUpdateResultEvent resultEvent, DwUpdateResult result)
        {
            if (result.HasError)
            {
                resultEvent.DbError.Add(result.ErrorCode);
                resultEvent.DbError.Add(result.ErrorMessage);
                resultEvent.DbError.Add(string.Empty);
                resultEvent.DbError.Add(1);
                resultEvent.DbError.Add(0);
            }
            else
            {
                resultEvent.UpdateEnd.Add(result.RowsInserted);
                resultEvent.UpdateEnd.Add(result.RowsUpdated);
                resultEvent.UpdateEnd.Add(result.RowsDeleted);
            }
        }
    }
}
