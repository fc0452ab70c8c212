/*
 * Result of a combination request, collecting per-request results in a list that starts empty.
 */
namespace DallaVo.Data
{
    public class DwCombinationResult : IDwResult
    {
        private readonly Exception? _exception;

        public DwCombinationResult()
        {
            Results = new List<IDwResult>();
        }

        public DwCombinationResult(Exception exception)
        {
            _exception = exception;
            Results = new List<IDwResult>();
        }

        public IList<IDwResult> Results { get; }
        public string AdditionalData { get; set; }
        /// <summary>
        /// True if the result was built from an exception, or if any contained result reports an
        /// error.
        /// </summary>
        public bool HasError => _exception != null || Results.Any(m => m.HasError);
    }
}
