using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;

using RalmeLia.Commons;
using RalmeLia.Data;
using RalmeLia.Data.AspNetCore;

using DallaVo.Data.Properties;

namespace DallaVo.Data.AspNetCore
{
    /// <summary>
    /// Binds a request body to a model store, from JSON or XML; an interface type gets a
    /// ModelStore of its model type.
    /// </summary>
    internal class ModelStoreFormater : IDataFormater
    {
        /// <summary>
        /// Accepts any type that is, or implements, IModelStore&lt;&gt; for some model type.
        /// </summary>
        public bool CanFormat(Type modelType)
        {
            return Utils.IsAssignableFromGenericInterface(typeof(IModelStore<>), modelType);
        }

        public async Task<object> FormatAsync(HttpRequest request, Type modelType, CancellationToken cancellationToken)
        {
            // Only the content type chooses JSON or XML. Any other content type throws before the
            // body is read.
            DataFormat? dataFormat = DataReader.ReadDataFromatFromContentType(request.ContentType);
            if (!dataFormat.HasValue)
                throw new NotSupportedException(string.Format(Resource.WEB_DATABINDING_EXCEPTION, request.ContentType, modelType.Name));

            string text = await DataReader.ReadContentAsStringAsync(request.Body, request.ContentType, cancellationToken);

            var tModel = GetModelType(modelType);
            // An interface cannot be instantiated, so it gets a ModelStore of the same model type.
            // A concrete type needs a public parameterless constructor.
            var store = modelType.IsInterface
                ? Activator.CreateInstance(typeof(ModelStore<>).MakeGenericType(tModel))
                : Activator.CreateInstance(modelType);
            // Import is generic over a model type known only at run time, so it is looked up by
            // name with these binding flags. Renaming it breaks binding.
            GetType().GetMethod(nameof(Import), BindingFlags.Static | BindingFlags.NonPublic)
                .MakeGenericMethod(tModel).Invoke(null, new object[] { store, text, dataFormat.Value });
            return store;
        }

        /// <summary>
        /// The model type of the IModelStore<> that the store type is or implements.
        /// </summary>
        internal static Type GetModelType(Type storeType)
        {
            // The store type itself is appended because GetInterfaces omits it when it is
            // IModelStore<> itself. First throws when nothing matches.
            return storeType.GetInterfaces().Append(storeType)
                .First(m => m.IsGenericType && m.GetGenericTypeDefinition() == typeof(IModelStore<>)).GenericTypeArguments[0];
        }

        private static void Import<TModel>(IModelStore<TModel> store, string text, DataFormat dataFormat)
        {
            // Only XML is tested for; every other format is read as JSON.
            if (dataFormat == DataFormat.Xml)
                store.ImportXml(text);
            else
                store.ImportJson(text);
        }
    }
}
