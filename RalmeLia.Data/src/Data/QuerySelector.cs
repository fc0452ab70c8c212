/*
 * Lists query kinds: scalar and select, each plain or by key, plus count, distinct-count, max,
 * min, average and sum selects.
 */
namespace RalmeLia.Data
{
    public enum QuerySelector
    {
        Scalar,
        ScalarByKey,
        Select,
        SelectByKey,
        SelectCount,
        SelectDistinctCount,
        SelectMax,
        SelectMin,
        SelectAvg,
        SelectSum
    }
}
