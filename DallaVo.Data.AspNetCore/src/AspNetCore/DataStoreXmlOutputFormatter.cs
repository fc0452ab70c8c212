/*
 * Writes IDataStoreBase results as the store's plain XML export instead of using the default XML
 * serializer.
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
	internal class DataStoreXmlOutputFormatter : XmlOutputFormatter
    {
        /// <summary>
        /// The base XML formatter's check still applies after the data store type test passes.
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
            // The local is named json but holds the XML export. If the object is not a data store,
            // an empty body is written.
            if (data != null)
                json = data.ExportPlainXml();
            await response.WriteAsync(json);
        }
    }
}
