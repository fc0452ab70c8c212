/*
 * Typed reads from an unpacker: each method fetches the raw text stored under a key and parses it
 * with the parser for the unpacker's format. The model methods wrap the result in a getter, so
 * further properties can be filled from keys nested under the same name.
 */
using RalmeLia.Commons;
using System.Collections;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    public static class DataUnpackerExtensions
    {
        public static TValue GetValue<TValue>(this IDataUnpacker dataUnpacker, string key)
        {
            Check.NotNull(dataUnpacker, nameof(dataUnpacker));
            Check.NotNull(key, nameof(key));
            var parser = DataParserFactory.GetUnpackerParser<TValue>(dataUnpacker.DataFormat);
            // For a missing key, the empty string from GetRaw is passed to Parse.
            return parser.Parse(dataUnpacker.GetRaw(key));
        }

        public static IDataIncludeGetter<TModel> GetModel<TModel>(this IDataUnpacker dataUnpacker, string key) where TModel : class
        {
            Check.NotNull(dataUnpacker, nameof(dataUnpacker));
            Check.NotNull(key, nameof(key));
            TModel value = null;
            var raw = dataUnpacker.GetRaw(key);
            // Blank text skips parsing, so the getter wraps null and its FirstOrDefault returns
            // null.
            if (!string.IsNullOrWhiteSpace(raw))
            {
                var parser = DataParserFactory.GetUnpackerParser<TModel>(dataUnpacker.DataFormat);
                value = parser.Parse(raw);
            }
            value = value ?? default(TModel);
            return new DataIncludeGetter<TModel>(key, value, dataUnpacker);
        }

        public static IDataIncludeGetter<TModel> GetModels<TModel>(this IDataUnpacker dataUnpacker, string key) where TModel : class
        {
            Check.NotNull(dataUnpacker, nameof(dataUnpacker));
            Check.NotNull(key, nameof(key));

            IList<TModel> values = null;
            var raw = dataUnpacker.GetRaw(key);
            if (!string.IsNullOrWhiteSpace(raw))
            {
                var parser = DataParserFactory.GetUnpackerParser<List<TModel>>(dataUnpacker.DataFormat);
                values = parser.Parse(raw);
            }
            // A missing key gives an empty list rather than null, so the getter's loops run zero
            // times.
            values = values ?? new List<TModel>();
            return new DataIncludeGetter<TModel>(key, values, dataUnpacker);
        }
    }
}
