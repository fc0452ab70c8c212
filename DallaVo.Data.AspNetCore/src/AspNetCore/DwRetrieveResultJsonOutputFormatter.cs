/*
 * Writes DwRetrieveResult values as JSON. It converts each one through an adapter into the
 * internal result shape and serializes that with System.Text.Json.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;

using RalmeLia.Data.AspNetCore;

namespace DallaVo.Data.AspNetCore
{
	internal class DwRetrieveResultJsonOutputFormatter : JsonOutputFormatter
    {
        protected override bool CanWriteType(Type type)
        {
            // Subtypes of DwRetrieveResult also qualify, provided the base formatter accepts the
            // type.
            if (typeof(DwRetrieveResult).IsAssignableFrom(type))
            {
                return base.CanWriteType(type);
            }
            return false;
        }

        public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
        {
            var response = context.HttpContext.Response;
            string json = string.Empty;
            var data = context.Object as DwRetrieveResult;
            if (data != null)
                json = JsonSerializer.Serialize(DwRetrieveResultAdapter.ToDwRetrieveResult(data));
            // A value that is not a retrieve result produces an empty body.
            await response.WriteAsync(json);
        }
    }
}
