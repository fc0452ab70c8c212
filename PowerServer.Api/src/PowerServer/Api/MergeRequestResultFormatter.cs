/*
 * Writes a merge-request result as one JSON object with a "header" field and a "responses" array.
 * It writes the object piece by piece to the response rather than serializing the whole object at
 * once. CanWriteResult limits the formatter to objects that implement IMergeRequestResult.
 * WriteResponseBodyAsync then writes the opening brace, the serialized header, and each response's
 * GetResult output in order. Both the header and the responses use the serializer options built in
 * the constructor.
 */
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Net.Http.Headers;
using PowerServer.Core;


namespace PowerServer.Api
{
    internal class MergeRequestResultFormatter : TextOutputFormatter
    {
        private readonly JsonSerializerOptions _settings;

        public MergeRequestResultFormatter()
        {
            _settings = new JsonSerializerOptions
            {
                PropertyNamingPolicy = new LowercaseContractResolver(),
                ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles
            };
            SupportedEncodings.Add(Encoding.UTF8);
            SupportedEncodings.Add(Encoding.Unicode);
            SupportedMediaTypes.Add(MediaTypeHeaderValue.Parse("application/json"));
        }

        /// <summary>
        /// MVC uses this formatter only when the returned object implements IMergeRequestResult, so
        /// every other result goes to the other registered formatters.
        /// </summary>
        public override bool CanWriteResult(OutputFormatterCanWriteContext context)
        {
            return context.Object is IMergeRequestResult;
        }
        public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
        {
            var result = context.Object as IMergeRequestResult;
            if (result is not null)
            {
                await context.HttpContext.Response.WriteAsync("{");
                // nameof gives "Header", which becomes "header". The trailing comma is always
                // needed because the responses field always follows.
                await context.HttpContext.Response.WriteAsync($"\"{nameof(result.Header).ToLower()}\":{JsonSerializer.Serialize(result.Header, _settings)},");
                await context.HttpContext.Response.WriteAsync($"\"{nameof(result.Responses).ToLower()}\":[");
                for (int i = 0; i < result?.Responses.Count; i++)
                {
                    var response = result.Responses[i].GetResult();
                    // Only the first element is written without a leading comma, so three
                    // responses give [a,b,c]. With zero responses the loop body never runs and
                    // "[]" is written.
                    if (i == 0)
                    {
                        await context.HttpContext.Response.WriteAsync(JsonSerializer.Serialize(response, _settings));
                    }
                    else
                    {
                        await context.HttpContext.Response.WriteAsync("," + JsonSerializer.Serialize(response, _settings));
                    }
                }
                await context.HttpContext.Response.WriteAsync("]}");
            }
        }
    }
}
