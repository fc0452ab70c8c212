/*
 * Binds request bodies to IModelEntry<T> or to collections of them. FormatAsync finds the model
 * type T, reads the body in the format given by the content type, and collects entries from the
 * primary, filter and delete buffers. Because T is known only at runtime, it then calls the
 * generic CreateModelEntries through reflection to wrap each entry as IModelEntry<T>. That method
 * returns either the whole list or a single entry.
 */
using System;
using System.Collections.Generic;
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
    internal class ModelEntryFormater : IDataFormater
    {
        public bool CanFormat(Type modelType)
        {
            // For a generic enumerable such as List<IModelEntry<Order>>, the element type
            // IModelEntry<Order> is the one checked.
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(modelType) && modelType.IsGenericType)
                modelType = modelType.GenericTypeArguments.FirstOrDefault();
            if (modelType != null && Utils.IsAssignableFromGenericInterface(typeof(IModelEntry<>), modelType))
                return true;
            return false;
        }

        public async Task<object> FormatAsync(HttpRequest request, Type modelType, CancellationToken cancellationToken)
        {
            DataFormat? dataFormat = DataReader.ReadDataFromatFromContentType(request.ContentType);
            if (!dataFormat.HasValue)
                throw new NotSupportedException(string.Format(Resource.WEB_DATABINDING_EXCEPTION, request.ContentType, modelType.Name));

            // GetModelType unwraps two levels: List<IModelEntry<Order>> gives IModelEntry<Order>,
            // which gives Order. A plain IModelEntry<Order> gives Order directly.
            var type = GetModelType(modelType);
            string json = await DataReader.ReadContentAsStringAsync(request.Body, request.ContentType, cancellationToken);
            var modelEntries = GetModelEnties(json, dataFormat.Value, type);
            // Any enumerable or array target is bound as a list. Every other target is bound as a
            // single entry.
            var isList = modelType.IsArray || typeof(System.Collections.IEnumerable).IsAssignableFrom(modelType);
            // The method is looked up by its name string, so renaming CreateModelEntries breaks
            // binding at runtime.
            return this.GetType().GetMethod("CreateModelEntries", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(type).Invoke(this, new object[] { modelEntries, isList });
        }

        private Type GetModelType(Type dataType)
        {
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(dataType) && dataType.IsGenericType)
                dataType = dataType.GenericTypeArguments.FirstOrDefault();
            return dataType.GenericTypeArguments.FirstOrDefault();
        }

        private IEnumerable<IModelEntry> GetModelEnties(string json, DataFormat dataFormat, Type modelType)
        {
            var modelEntries = new List<IModelEntry>();
            IModelFactory modelFactory = ModelFactoryFactory.Create(modelType);
            // Meta columns are read before any entries are requested from the buffers.
            var formater = DwDataFormaterFactory.GetReadFormater<object>(json, (IModelFactory<object>)modelFactory, dataFormat);
            formater.GetMetaColumns();
            IEnumerable<IModelEntry> entries = null;

            // Entries are gathered in a fixed order: primary, then filter, then delete. A buffer
            // that returns null is skipped.
            entries = formater.GetModelEntries(DwBuffer.Primary);
            if (entries != null)
                modelEntries.AddRange(entries);

            entries = formater.GetModelEntries(DwBuffer.Filter);
            if (entries != null)
                modelEntries.AddRange(entries);

            entries = formater.GetModelEntries(DwBuffer.Delete);
            if (entries != null)
                modelEntries.AddRange(entries);
            return modelEntries;
        }

        /// <summary>
        /// Wraps each entry in ModelEntryComb&lt;TModel&gt; and returns the list as it stands for
        /// list targets.
        /// </summary>
        private object CreateModelEntries<TModel>(IEnumerable<IModelEntry> modelEntries, bool isList)
        {
            var resultModelEntries = modelEntries.Select(m => new ModelEntryComb<TModel>(m)).ToList<IModelEntry<TModel>>();
            if (!isList)
            {
                // For a single target the body must yield exactly one entry. Zero entries, or two
                // or more, bind to null.
                if (resultModelEntries.Count != 1)
                    return null;
                return resultModelEntries[0];
            }
            return resultModelEntries;
        }
    }
}
