/*
 * Outcome of an update: either row counts together with the data store, or an error code and
 * message, optionally taken from an exception. The exception constructors set ErrorCode to -1.
 */
namespace DallaVo.Data
{
    public class DwUpdateResult : IDwResult
    {
        /// <summary>
        /// Success leaves ErrorCode at 0 and ErrorMessage null.
        /// </summary>
        public DwUpdateResult(IDataStoreBase dataStore, int rowsInserted, int rowsUpdated, int rowsDeleted)
        {
            RowsUpdated = rowsUpdated;
            RowsDeleted = rowsDeleted;
            RowsInserted = rowsInserted;
            DataStore = dataStore;
        }

        public DwUpdateResult(IDataStoreBase dataStore, Exception exception)
        {
            DataStore = dataStore;
            Exception = exception;
            ErrorCode = -1;
            ErrorMessage = Exception.Message;
        }

        public DwUpdateResult(IDataStoreBase dataStore, int errorCode, string errorMessage)
        {
            DataStore = dataStore;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// DataStore stays null with this constructor, and the row counts stay 0.
        /// </summary>
        public DwUpdateResult(Exception exception)
        {
            Exception = exception;
            ErrorCode = -1;
            ErrorMessage = exception.Message;
        }

        public int RowsUpdated { get; }
        public int RowsDeleted { get; }
        public int RowsInserted { get; }
        public int ErrorCode { get; }
        public string? ErrorMessage { get; }
        public Exception? Exception { get; }
        public IDataStoreBase? DataStore { get; }

        /// <summary>
        /// Checks only the code, so a nonzero code with a null message still counts as an error.
        /// </summary>
        public bool HasError => ErrorCode != 0;
    }
}
