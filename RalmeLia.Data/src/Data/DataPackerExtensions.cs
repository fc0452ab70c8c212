/*
 * Typed entry points for putting values and models into a packer and reading them back out. The
 * Add methods check their arguments and store the value under the key through the concrete
 * DataPacker. For models they return a setter, so more properties can be stored under nested keys.
 * The Get methods fetch the raw text by key and convert it with the parser for the packer's
 * format. For models they return a getter that can fill further properties from those nested keys.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Text;

namespace RalmeLia.Data
{
    public static class DataPackerExtensions
    {
        public static void AddValue<TValue>(this IDataPacker dataPacker, string key, TValue value)
        {
            Check.NotNull(dataPacker, nameof(dataPacker));
            Check.NotNull(key, nameof(key));
            Check.NotNull(value, nameof(value));
            // Only the concrete DataPacker exposes AddFormater, so another IDataPacker
            // implementation throws InvalidCastException.
            var packer = (DataPacker)dataPacker;
            packer.AddFormater(key, new NormalPackerFormater<TValue>(value));
        }

        public static IDataIncludeSetter<TModel> AddModel<TModel>(this IDataPacker dataPacker, string key, TModel value) where TModel : class
        {
            Check.NotNull(dataPacker, nameof(dataPacker));
            Check.NotNull(key, nameof(key));
            Check.NotNull(value, nameof(value));
            var packer = (DataPacker)dataPacker;
            // The whole model is stored under key itself; the returned setter adds separate keys
            // nested under the same name.
            packer.AddFormater(key, new NormalPackerFormater<TModel>(value));
            return new DataIncludeSetter<TModel>(key, value, dataPacker);
        }

        public static IDataIncludeSetter<TModel> AddModels<TModel>(this IDataPacker dataPacker, string key, IEnumerable<TModel> models) where TModel : class
        {
            Check.NotNull(dataPacker, nameof(dataPacker));
            Check.NotNull(key, nameof(key));
            Check.NotNull(models, nameof(models));
            var packer = (DataPacker)dataPacker;
            packer.AddFormater(key, new NormalPackerFormater<IEnumerable<TModel>>(models));
            return new DataIncludeSetter<TModel>(key, models, dataPacker);
        }

        public static TValue GetValue<TValue>(this IDataPacker dataPacker, string key)
        {
            Check.NotNull(dataPacker, nameof(dataPacker));
            Check.NotNull(key, nameof(key));
            // A missing key yields an empty string from GetRaw, which is passed to Convert
            // unchanged.
            var parser = DataParserFactory.GetDataPackerParser(dataPacker.DataFormat);
            return parser.Convert<TValue>(dataPacker.GetRaw(key));
        }

        public static IDataIncludeGetter<TModel> GetModel<TModel>(this IDataPacker dataPacker, string key) where TModel : class
        {
            Check.NotNull(dataPacker, nameof(dataPacker));
            Check.NotNull(key, nameof(key));
            TModel value = null;
            var raw = dataPacker.GetRaw(key);
            // Blank raw text skips parsing and leaves value null; the getter is still returned so
            // the chain continues, and its FirstOrDefault then gives null.
            if (!string.IsNullOrWhiteSpace(raw))
            {
                var parser = DataParserFactory.GetDataPackerParser(dataPacker.DataFormat);
                value = parser.Convert<TModel>(raw);
            }
            value ??= default(TModel);
            return new DataIncludeGetter<TModel>(key, value, dataPacker);
        }

        public static IDataIncludeGetter<TModel> GetModels<TModel>(this IDataPacker dataPacker, string key) where TModel : class
        {
            Check.NotNull(dataPacker, nameof(dataPacker));
            Check.NotNull(key, nameof(key));
            IList<TModel> values = null;
            var raw = dataPacker.GetRaw(key);
            if (!string.IsNullOrWhiteSpace(raw))
            {
                var parser = DataParserFactory.GetDataPackerParser(dataPacker.DataFormat);
                // Parses as List<TModel> so the getter's index-based keys follow list order.
                values = parser.Convert<List<TModel>>(raw);
            }
            // A missing key gives an empty list, so Include does nothing and ToList returns an
            // empty list.
            values = values ?? new List<TModel>();
            return new DataIncludeGetter<TModel>(key, values, dataPacker);
        }
    }
}
