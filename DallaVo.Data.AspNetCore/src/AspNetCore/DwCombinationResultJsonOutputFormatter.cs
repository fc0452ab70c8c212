/*
 * Writes DwCombinationResult values by converting them through an adapter. The converted object
 * then streams its own JSON into the response piece by piece.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;

using RalmeLia.Data.AspNetCore;

namespace DallaVo.Data.AspNetCore
{
	internal class DwCombinationResultJsonOutputFormatter : JsonOutputFormatter
    {
        /// <summary>
        /// Subtypes of DwCombinationResult are accepted as well, as long as the base formatter
        /// agrees.
        /// </summary>
        protected override bool CanWriteType(Type type)
        {
            if (typeof(DwCombinationResult).IsAssignableFrom(type))
            {
                return base.CanWriteType(type);
            }
            return false;
        }

        public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
        {
            var response = context.HttpContext.Response;
            var data = context.Object as DwCombinationResult;
            // If the object is not a combination result, nothing is written and the response body
            // stays empty.
            if (data != null)
                await DwCombinationResultAdapter.ToDwCombinationResult(data).WriteToResponseAsync(response);
        }
    }
}
