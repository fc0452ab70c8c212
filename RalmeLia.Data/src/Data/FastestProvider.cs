/*
 * Implements the JSON provider contract on Utf8Json and chooses which provider the data layer
 * uses. JsonProviderFactory keeps one static policy, changed through SetPolicy, and Create builds
 * a new provider for that policy on each call, so a policy change affects every later Create call
 * in the process. FastestProvider serializes and deserializes through Utf8Json, and switches to a
 * resolver that allows non-public types when the target type is not public.
 */
using System;
using Utf8Json;
using Utf8Json.Resolvers;

namespace RalmeLia.Data
{
    internal class FastestProvider : IJsonProvider
    {
        public INodeReader GetNodeReader(string raw)
        {
            return JNodeReader.Parse(raw);
        }

        public INodeWriter GetNodeWriter()
        {
            return new UTF8JNodeWriter();
        }

        /// <summary>
        /// A null value becomes the JSON literal "null" without calling the serializer. Public and
        /// nested-public types use the default resolver, and any other type uses the AllowPrivate
        /// resolver so that internal or private classes can still be written.
        /// </summary>
        public string SerializeObject(object value)
        {
            if (value == null) return "null";

            var type = value.GetType();

            if (type.IsPublic || type.IsNestedPublic)
            {
                return JsonSerializer.ToJsonString(value);
            }

            return JsonSerializer.ToJsonString(value, StandardResolver.AllowPrivate);
        }

        public T DeserializeObject<T>(string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            // Blank or whitespace-only text yields default(T), for example 0 for int or null for a
            // class, instead of a parse error. Only a null string throws.
            if (string.IsNullOrWhiteSpace(value)) return default(T);

            var type = typeof(T);

            if (type.IsPublic || type.IsNestedPublic)
            {
                return JsonSerializer.Deserialize<T>(value);
            }

            return JsonSerializer.Deserialize<T>(value, StandardResolver.AllowPrivate);
        }

        public object DeserializeObject(string value, Type type)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            // The blank-text check runs before the type check, so blank text returns null even
            // when type is null.
            if (string.IsNullOrWhiteSpace(value)) return null;

            if (type == null) throw new ArgumentNullException(nameof(type));

            if (type.IsPublic || type.IsNestedPublic)
            {
                return JsonSerializer.NonGeneric.Deserialize(type, value);
            }

            return JsonSerializer.NonGeneric.Deserialize(type, value, StandardResolver.AllowPrivate);
        }
    }

    public class JsonProviderFactory
    {
        /// <summary>
        /// Starts as SystemJson. Because the field is static, every caller of Create shares it.
        /// </summary>
        private static JsonPolicy _policy = JsonPolicy.SystemJson;

        public static void SetPolicy(JsonPolicy policy)
        {
            _policy = policy;
        }

        internal static IJsonProvider Create()
        {
            switch (_policy)
            {
                case JsonPolicy.NewtonJson:

                    return new NewtonJsonProvider();

                case JsonPolicy.UTF8Json:

                    return new UTF8JsonProvider();

                case JsonPolicy.SystemJson:

                    return new SysJsonProvider();

                // Any policy value other than the three named cases falls back to the
                // Utf8Json-based FastestProvider.
                default:

                    return new FastestProvider();
            }
        }
    }
}
