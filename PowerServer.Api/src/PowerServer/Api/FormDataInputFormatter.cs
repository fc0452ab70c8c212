/*
 * Reads a multipart/form-data request whose first uploaded file is a Brotli-compressed JSON
 * document, decompresses it and deserializes it into the action's parameter type, matching
 * property names in any case. CanRead gates on the content type, and ReadAsync then does the work.
 * Binding fails when there is no file or when the decompressed data grows past the server's
 * request body limit.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc.Formatters;

namespace PowerServer.Api
{
    /// <summary>
    /// PFC submits return the content only supports FormData format, the application type is json
    /// Framework no formatter can be used to process data of this type, custom formatter is required
    /// </summary>
    internal class FormDataInputFormatter : IInputFormatter
    {
        private readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        public bool CanRead(InputFormatterContext context)
        {
            return IsFormDataType(context.HttpContext.Request.ContentType);
        }

        public async Task<InputFormatterResult> ReadAsync(InputFormatterContext context)
        {
            var formFile = context.HttpContext.Request.Form.Files.FirstOrDefault();
            if (formFile is { })
            {
                using var outStream = new MemoryStream();
                using var requestContent = formFile.OpenReadStream();
                using var brStream = new BrotliStream(requestContent, CompressionMode.Decompress, true);
                // The limit is checked against decompressed bytes, not the upload size: with a 30
                // MB limit, a 2 MB upload that expands past 30 MB fails. If the feature or its
                // limit is null, no check is made.
                var maxSize = context.HttpContext.Features.Get<IHttpMaxRequestBodySizeFeature>()?.MaxRequestBodySize;
                var buffer = new byte[81920];
                int read;
                while ((read = await brStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    if (maxSize.HasValue && outStream.Length + read > maxSize.Value)
                    {
                        return InputFormatterResult.Failure();
                    }
                    outStream.Write(buffer, 0, read);
                }
                // Rewinds the stream so the deserializer reads from the first byte rather than
                // from the end left by the copy loop.
                outStream.Position = 0;
                return await InputFormatterResult.SuccessAsync(await JsonSerializer.DeserializeAsync(outStream, context.ModelType, _jsonOptions));
            }

            return InputFormatterResult.Failure();
        }


        private static bool IsFormDataType(string contentType)
        {
            // Case-sensitive prefix check that requires the semicolon before the boundary
            // parameter, so a bare "multipart/form-data" is not accepted.
            return !string.IsNullOrWhiteSpace(contentType) && contentType.StartsWith("multipart/form-data;");
        }
    }
}
