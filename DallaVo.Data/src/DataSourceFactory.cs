/*
 * Builds the ADO-backed data source for a model type chosen at run time, from a name, a type,
 * metadata or a generic argument. Each source is given the metadata's initial rows through
 * InitData before it is returned.
 */
using System.Data.Common;
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DataSourceFactory
    {
        public static IDataSource Create(IDataStoreBase dataStore, string dataObject, DataContext context)
        {
            Type objType = DwModelManager.GetDwModelType(dataObject);

            return DataSourceFactory.Create(dataStore, objType, context);
        }

        /// <summary>
        /// Metadata with no model type, or with a dynamic one, gets an
        /// AdoDataSource&lt;DynamicModel&gt;. Otherwise the source is created through reflection
        /// for the metadata's model type, and the metadata is passed on to it.
        /// </summary>
        public static IDataSource Create(IDataStoreBase dataStore, IDwMeta dwMeta, DataContext context)
        {
            IDataSource source = null;
            if (dwMeta.ModelType != null && !ModelHelper.IsDynamicModel(dwMeta.ModelType))
            {
                source = (IDataSource)Activator.CreateInstance(typeof(AdoDataSource<>).MakeGenericType(dwMeta.ModelType), dataStore, context, dwMeta);
            }
            else
            {
                source = new AdoDataSource<DynamicModel>(dataStore, context, dwMeta);
            }
            source.InitData();

            return source;
        }

        public static IDataSource Create(IDataStoreBase dataStore, Type modelType, DataContext context)
        {
            IDataSource source = (IDataSource)Activator.CreateInstance(typeof(AdoDataSource<>).MakeGenericType(modelType), dataStore, context);
            source.InitData();

            return source;
        }

        public static IDataSource Create<TModel>(IDataStoreBase dataStore, DataContext context)
        {
            var source = new AdoDataSource<TModel>(dataStore, context);
            source.InitData();

            return source;
        }
    }
}
