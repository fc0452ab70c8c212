/*
 * Binds a request body to a data store object. CanFormat accepts any type assignable to
 * IDataStoreBase. FormatAsync reads the data format from the Content-Type header, reads the body
 * as text, creates a store instance that fits the requested type and imports the text into it. An
 * unrecognised content type raises NotSupportedException before the body is read.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;

using RalmeLia.Data;
using RalmeLia.Data.AspNetCore;

using DallaVo.Data.Properties;

namespace DallaVo.Data.AspNetCore
{
    internal class DataStoreFormater : IDataFormater
    {
        public bool CanFormat(Type modelType)
        {
            if (typeof(IDataStoreBase).IsAssignableFrom(modelType))
                return true;
            return false;
        }

        public async Task<object> FormatAsync(HttpRequest request, Type modelType, CancellationToken cancellationToken)
        {
            DataFormat? dataFormat = DataReader.ReadDataFromatFromContentType(request.ContentType);
            if (!dataFormat.HasValue)
                throw new NotSupportedException(string.Format(Resource.WEB_DATABINDING_EXCEPTION, request.ContentType, modelType.Name));

            string json = await DataReader.ReadContentAsStringAsync(request.Body, request.ContentType, cancellationToken);

            // The read formater is used here only to supply the name passed to the non-generic
            // DataStore constructor further down.
            var formater = DwDataFormaterFactory.GetReadFormater(json, dataFormat.Value);

            IDataStoreBase data = null;

            if (modelType.IsGenericType)
            {
                // When the requested type is generic and is an interface, a concrete DataStore<T>
                // is built from its first type argument. For example, a request for
                // IDataStore<Order> yields a DataStore<Order>.
                if (modelType.IsInterface || modelType == typeof(DataStore<>))
                {
                    var tModel = modelType.GenericTypeArguments[0];
                    data = Activator.CreateInstance(typeof(DataStore<>).MakeGenericType(tModel)) as IDataStoreBase;
                }
                else
                    data = Activator.CreateInstance(modelType) as IDataStoreBase;
            }
            else
            {
                // A non-generic interface gets a DataStore named after the formater. Any concrete
                // type is created through its parameterless constructor.
                if (modelType.IsInterface || modelType == typeof(DataStore))
                    data = new DataStore(formater.Name);
                else
                    data = Activator.CreateInstance(modelType) as IDataStoreBase;
            }
            // Importing uses the same format that was detected from the header, so JSON and XML
            // bodies go through matching importers.
            data.GetDataImporter(dataFormat.Value).Import(json);
            return data;
        }
    }
}
