/*
 * Writes DwUpdateResult values as JSON. It converts each one through an adapter into the internal
 * update result shape, then serializes that with default System.Text.Json settings.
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
	internal class DwUpdateResultJsonOutputFormatter : JsonOutputFormatter
    {
        protected override bool CanWriteType(Type type)
        {
            // Subtypes of DwUpdateResult are included, subject to the base formatter's check.
            if (typeof(DwUpdateResult).IsAssignableFrom(type))
            {
                return base.CanWriteType(type);
            }
            return false;
        }

        public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
        {
            var response = context.HttpContext.Response;
            string json = string.Empty;
            var data = context.Object as DwUpdateResult;
            if (data != null)
                json = JsonSerializer.Serialize(DwUpdateResultAdapter.ToDwUpdateResult(data));
            // A value that is not an update result results in an empty body.
            await response.WriteAsync(json);
        }
    }
}
