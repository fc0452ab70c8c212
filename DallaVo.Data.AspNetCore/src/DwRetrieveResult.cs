/*
 * Retrieve result types: a result holds result sets, and each set carries either a data store or
 * an error code and message.
 */
namespace DallaVo.Data
{
    public class DwRetrieveResult : IDwResult
    {
        public DwRetrieveResult()
        {
            ResultSets = new List<DwRetrieveResultSet>();
        }

        /// <summary>
        /// Wraps the exception in a single set with code -1, so HasError is true.
        /// </summary>
        public DwRetrieveResult(Exception exception)
        {
            ResultSets = new List<DwRetrieveResultSet>()
            {
                new DwRetrieveResultSet(exception),
            };
        }

        public IList<DwRetrieveResultSet> ResultSets { get; }

        /// <summary>
        /// True when any set has a nonzero ErrorCode; an empty list gives false.
        /// </summary>
        public bool HasError => ResultSets.Any(m => m.ErrorCode != 0);
    }

    public class DwRetrieveResultSet
    {
        /// <summary>
        /// A set built this way keeps ErrorCode 0 and a null message.
        /// </summary>
        public DwRetrieveResultSet(IDataStoreBase dataStore)
        {
            DataStore = dataStore;
        }

        public DwRetrieveResultSet(Exception exception)
        {
            Exception = exception;
            ErrorCode = -1;
            ErrorMessage = exception.Message;
        }

        public DwRetrieveResultSet(int errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public int ErrorCode { get; }
        public string ErrorMessage { get; }
        public Exception? Exception { get; }

        public IDataStoreBase? DataStore { get; }
    }
}
