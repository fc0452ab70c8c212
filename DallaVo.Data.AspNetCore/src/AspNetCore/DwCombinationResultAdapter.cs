/*
 * Wraps a DwCombinationResult for the wire: AdditionalData and the Results list are assigned by
 * reference. A four-element header of "1.0", RequestType.Combination, 0 and an empty string is
 * then appended.
 */
namespace DallaVo.Data.AspNetCore
{
    internal static class DwCombinationResultAdapter
    {
        public static InternalDwCombinationResult ToDwCombinationResult(this DwCombinationResult result)
        {
            var inernalResult = new InternalDwCombinationResult
            {
                AdditionalData = result.AdditionalData,
                Responses = result.Results
            };
            inernalResult.Header.Add("1.0");
            inernalResult.Header.Add(RequestType.Combination);
            inernalResult.Header.Add(0);
            inernalResult.Header.Add(string.Empty);
     
            return inernalResult;
        }
    }
}
