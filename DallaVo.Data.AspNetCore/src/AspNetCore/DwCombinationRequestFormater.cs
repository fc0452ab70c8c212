/*
 * Binds combined requests. It checks that the content type maps to a known data format, reads the
 * body as text, deserializes it into the internal combination shape and converts that with an
 * adapter into the public request type.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using RalmeLia.Data.AspNetCore;

using DallaVo.Data.Properties;

namespace DallaVo.Data.AspNetCore
{
    internal class DwCombinationRequestFormater : IDataFormater
    {
        public bool CanFormat(Type modelType)
        {
            return typeof(DwCombinationRequest).IsAssignableFrom(modelType);
        }

        public async Task<object> FormatAsync(HttpRequest request, Type modelType, CancellationToken cancellationToken)
        {
            // The detected format only decides whether binding goes ahead. The body is parsed as
            // JSON in every case.
            var dataFormat = DataReader.ReadDataFromatFromContentType(request.ContentType);
            if (!dataFormat.HasValue)
                throw new NotSupportedException(string.Format(Resource.WEB_DATABINDING_EXCEPTION, request.ContentType, modelType.Name));

            var content = await DataReader.ReadContentAsStringAsync(request.Body, request.ContentType, cancellationToken);
            // With case-insensitive matching, keys such as "header" or "Header" both fill the same
            // property.
            var combReq = JsonSerializer.Deserialize<InternalDwCombinationRequest>(content, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            return DwCombinationRequestAdapter.ToDwCombinationRequest(combReq);
        }
    }
}
