/*
 * Writes IDataStoreBase results as the store's plain JSON export rather than letting the base JSON
 * formatter serialize the object graph.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;

using RalmeLia.Data;
using RalmeLia.Data.AspNetCore;

namespace DallaVo.Data.AspNetCore
{
	internal class DataStoreJsonOutputFormatter : JsonOutputFormatter
    {
        /// <summary>
        /// Only data store types can pass, and even those still need the base formatter's own
        /// content-type and type checks.
        /// </summary>
        protected override bool CanWriteType(Type type)
        {
            if (typeof(IDataStoreBase).IsAssignableFrom(type))
            {
                return base.CanWriteType(type);
            }
            return false;
        }

        public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
        {
            var response = context.HttpContext.Response;
            string json = string.Empty;
            var data = context.Object as IDataStoreBase;
            // If the object is not a data store, an empty body is written.
            if (data != null)
                json = data.ExportPlainJson();
            await response.WriteAsync(json);
        }
    }
}
