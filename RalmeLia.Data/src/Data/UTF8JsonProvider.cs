/*
 * Implements IJsonProvider on the Utf8Json library: node readers come from UTF8JNodeReader.Parse,
 * node writers are new UTF8JNodeWriter instances, and whole-object conversion goes through
 * JsonSerializer. Serialization and both deserialization methods use the default resolver for
 * public types and StandardResolver.AllowPrivate for all others.
 */
using RalmeLia.Data.Properties;
using Utf8Json;
using Utf8Json.Resolvers;

namespace RalmeLia.Data
{
    internal class UTF8JsonProvider : IJsonProvider
    {
        #region JsonProvider Members
        /// <summary>
        /// 得到JsonReader
        /// </summary>
        /// <param name="raw"></param>
        /// <returns></returns>
        public INodeReader GetNodeReader(string raw)
        {
            return UTF8JNodeReader.Parse(raw);
        }
        /// <summary>
        /// 得到JsonWriter
        /// </summary>
        /// <returns></returns>
        public INodeWriter GetNodeWriter()
        {
            return new UTF8JNodeWriter();
        }
        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="value"></param>
        public string SerializeObject(object value)
        {
            if(value == null)
            {
                // null is written as the JSON literal null instead of being passed to the
                // serializer.
                return "null";
            }
            var type = value.GetType();
            // A public top-level or public nested type uses the default resolver; any other type,
            // e.g. an internal class, needs AllowPrivate.
            if (type.IsPublic || type.IsNestedPublic)
            {
                return JsonSerializer.ToJsonString(value);
            }
            return JsonSerializer.ToJsonString(value, StandardResolver.AllowPrivate);
        }
        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public T DeserializeObject<T>(string value)
        {
            // null text throws, but whitespace-only text returns default(T), e.g. null for a class
            // or 0 for int.
            if(value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }
            var type = typeof(T);
            if (type.IsPublic || type.IsNestedPublic)
            {
                return JsonSerializer.Deserialize<T>(value);
            }
            return JsonSerializer.Deserialize<T>(value, StandardResolver.AllowPrivate);            
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public object DeserializeObject(string value, Type type)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            // type is checked only after blank text has returned null, so blank text with a null
            // type returns null without throwing.
            if(type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (type.IsPublic || type.IsNestedPublic)
            {
                return JsonSerializer.NonGeneric.Deserialize(type, value);
            }
            return JsonSerializer.NonGeneric.Deserialize(type, value, StandardResolver.AllowPrivate);
        }
        #endregion
    }
}
