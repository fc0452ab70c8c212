// Stand-in for the Utf8Json package (not served here): JsonSerializer, its resolvers and
// JsonParsingException, with only the members RalmeLia.Data calls. Serialization is handed on
// to System.Text.Json (public properties and fields, names as declared, UTF-8 text unescaped).
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using Utf8Json.Resolvers;

namespace Utf8Json
{
    /// <summary>
    /// Selects how objects are serialized; here each resolver carries System.Text.Json options.
    /// </summary>
    public interface IJsonFormatterResolver
    {
        JsonSerializerOptions Options { get; }
    }

    public static class JsonSerializer
    {
        public static string ToJsonString<T>(T value)
        {
            return ToJsonString(value, StandardResolver.Default);
        }

        public static string ToJsonString<T>(T value, IJsonFormatterResolver resolver)
        {
            return System.Text.Json.JsonSerializer.Serialize(value, value?.GetType() ?? typeof(T), resolver.Options);
        }

        public static T Deserialize<T>(string json)
        {
            return Deserialize<T>(json, StandardResolver.Default);
        }

        public static T Deserialize<T>(string json, IJsonFormatterResolver resolver)
        {
            return WrapErrors(() => System.Text.Json.JsonSerializer.Deserialize<T>(json, resolver.Options));
        }

        private static T WrapErrors<T>(Func<T> read)
        {
            try
            {
                return read();
            }
            catch (JsonException ex)
            {
                throw new JsonParsingException(ex.Message);
            }
        }

        public static class NonGeneric
        {
            public static object Deserialize(Type type, string json)
            {
                return Deserialize(type, json, StandardResolver.Default);
            }

            public static object Deserialize(Type type, string json, IJsonFormatterResolver resolver)
            {
                return WrapErrors(() => System.Text.Json.JsonSerializer.Deserialize(json, type, resolver.Options));
            }
        }
    }

    public class JsonParsingException : Exception
    {
        public JsonParsingException(string message) : base(message)
        {
        }
    }
}

namespace Utf8Json.Resolvers
{
    public sealed class StandardResolver : IJsonFormatterResolver
    {
        public static readonly IJsonFormatterResolver Default = new StandardResolver();

        /// <summary>
        /// For non-public types. System.Text.Json reaches the public members of internal types
        /// without help, so this uses the same options as Default.
        /// </summary>
        public static readonly IJsonFormatterResolver AllowPrivate = new StandardResolver();

        private StandardResolver()
        {
        }

        public JsonSerializerOptions Options { get; } = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
    }
}
