/*
 * Turns a deserialized combination request, whose items each carry a JSON header and JSON content,
 * into a DwCombinationRequest. That request holds typed retrieve and update requests plus one
 * converted additional value. For each item, the first header element is read as a 64-bit integer
 * and compared with RequestType values to choose ToRetrieveRequest or ToUpdateRequest. Those
 * methods deserialize the content case-insensitively into an internal request and pass it to the
 * retrieve or update adapter. The additional data is flattened through JsonValueUtil.ToArray and
 * converted by ToAdditiaonlData, using the type code in its second element.
 */
using DallaVo.Data;
using System.Text.Json;

namespace DallaVo.Data.AspNetCore
{
    internal static class DwCombinationRequestAdapter
    {
        /// <summary>
        /// Requests must be non-null, because ToRequestItems enumerates it directly.
        /// </summary>
        public static DwCombinationRequest ToDwCombinationRequest(this InternalDwCombinationRequest request)
        {
            var requestItems = ToRequestItems(request.Requests);
            // Additional data is expected as a JSON array; any other shape yields an empty list,
            // which ToAdditiaonlData turns into null.
            var additionalData = ToAdditiaonlData(JsonValueUtil.ToArray(request.AdditionalData));
            return new DwCombinationRequest(requestItems, additionalData);
        }

        /// <summary>
        /// Items are skipped without error when the header is empty, the first header entry is not
        /// a JsonElement, or the content is not a JsonElement. The result can therefore hold fewer
        /// entries than the input, with the kept items in input order.
        /// </summary>
        private static IList<IDwRequest> ToRequestItems(IList<InternalDwCombinationItem> items)
        {
            var requestItems = new List<IDwRequest>();
            foreach (var item in items)
            {
                if (item.Header.Count > 0)
                {
                    if (item.Header[0] is JsonElement typeElement)
                    {
                        if(item.Content is JsonElement contentElement)
                        {
                            // GetInt64 throws if the element is not a number that fits in a long.
                            var requestType = typeElement.GetInt64();
                            if(requestType == (long)RequestType.Retrieve)
                            {
                                var retrieveRequest = ToRetrieveRequest(item.Header, contentElement);
                                requestItems.Add(retrieveRequest);
                            }
                            else if (requestType == (long)RequestType.Update)
                            {
                                var updateRequest = ToUpdateRequest(item.Header, contentElement);
                                requestItems.Add(updateRequest);
                            }
                            else
                            {
                                // Any request type other than Retrieve or Update, including a
                                // nested Combination, aborts the whole conversion.
                                throw new NotSupportedException();
                            }
                        }
                    }
                }
            }
            return requestItems;
        }

        private static IDwRequest ToRetrieveRequest(IList<object> header, JsonElement content)
        {
            // Case-insensitive matching lets JSON keys in any letter case bind to the content
            // properties.
            var retrieveContent = JsonSerializer.Deserialize<DwRetrieveContent>(content, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var retreiveReqeust = new InternalDwRetrieveRequest
            {
                Header = header,
                Content = retrieveContent
            };
            // The full header is passed along, but DwRetrieveRequestAdapter builds the request
            // from Content only.
            return retreiveReqeust.ToDwRetrieveRequest();
        }

        private static IDwRequest ToUpdateRequest(IList<object> header, JsonElement content)
        {
            var updateContent = JsonSerializer.Deserialize<DwUpdateConent>(content, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var updateReqeust = new InternalDwUpdateRequest
            {
                Header = header,
                Content = updateContent
            };
            return updateReqeust.ToDwUpdateRequest();
        }

        /// <summary>
        /// Expects at least three elements: index 1 is a PBType code and index 2 the value, while
        /// index 0 is not read. A null list or one with fewer than three elements gives null.
        /// </summary>
        private static object ToAdditiaonlData(IList<object> argument)
        {
            if (argument == null || argument.Count<3)
            {
                return null;
            }
            var pbtype = RalmeLia.Data.ValueConvert.Convert<PBType>(JsonValueUtil.ToValue(argument[1]));
            var value = JsonValueUtil.ToValue(argument[2]);
            // Blob values arrive as base64 strings and are decoded to a byte array directly
            // instead of going through ValueConvert.
            if (pbtype == PBType.Blob && value is string source)
            {
                return Convert.FromBase64String(source);
            }
            // false asks for the scalar CLR type, not the array form.
            var type = TypeUtil.ToCSharpType(pbtype, false);
            return RalmeLia.Data.ValueConvert.Convert(value, type);
        }
    }
}
