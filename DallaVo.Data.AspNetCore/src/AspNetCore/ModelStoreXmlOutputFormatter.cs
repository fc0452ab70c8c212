/*
 * Writes IModelStore<T> results as the store's plain XML export. It finds T from the object's
 * runtime type and calls the generic GetXml<T> through reflection to reach the typed
 * ExportPlainXml.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;

using RalmeLia.Commons;
using RalmeLia.Data;
using RalmeLia.Data.AspNetCore;

namespace DallaVo.Data.AspNetCore
{
	internal class ModelStoreXmlOutputFormatter : XmlOutputFormatter
    {
        protected override bool CanWriteType(Type type)
        {
            // Any implementation of IModelStore<> for some model type passes, provided the base
            // XML formatter also accepts it.
            if (Utils.IsAssignableFromGenericInterface(typeof(IModelStore<>), type))
            {
                return base.CanWriteType(type);
            }
            return false;
        }

        public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
        {
            var response = context.HttpContext.Response;
            string xml = string.Empty;
            // The runtime type of the object is used here, because the model type argument comes
            // from it.
            if (Utils.IsAssignableFromGenericInterface(typeof(IModelStore<>), context.Object.GetType()))
            {
                var tModel = ModelStoreFormater.GetModelType(context.Object.GetType());
                // The method is located by its name string, so renaming GetXml breaks this lookup.
                var methodInfo = this.GetType().GetMethod("GetXml", BindingFlags.Instance | BindingFlags.NonPublic);
                xml = (string)methodInfo.MakeGenericMethod(tModel).Invoke(this, new object[] { context.Object });
            }
            await response.WriteAsync(xml);
        }

        /// <summary>
        /// When the cast to IModelStore of this model type fails, the result is an empty string,
        /// and that is written as the body.
        /// </summary>
        private string GetXml<TModel>(object obj)
        {
            var entities = obj as IModelStore<TModel>;
            if (entities != null)
                return entities.ExportPlainXml();

            return string.Empty;
        }
    }
}
