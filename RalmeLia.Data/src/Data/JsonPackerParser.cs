/*
 * Converts values between objects and JSON text through whichever provider JsonProviderFactory
 * currently yields, with shortcuts for string, bool and DateTime targets. The packer serializes
 * values. The two unpackers turn text back into a type that is fixed either by a generic argument
 * or by a Type given to the constructor. Each call asks the factory for a new provider.
 */
using Newtonsoft.Json;
using System;

namespace RalmeLia.Data
{
    internal class JsonPackerParser : IDataPackerParser
    {
        /// <summary>
        /// The type argument is ignored; the provider takes the type from the value itself.
        /// </summary>
        public string Parse(object value, Type type)
        {
            return JsonProviderFactory.Create().SerializeObject(value);
        }

        public T Convert<T>(string value)
        {
            if (value != null)
            {
                var jsonSettings = JsonProviderFactory.Create();

                // A string target returns the text unchanged without JSON decoding, so quoted text
                // such as "\"a\"" keeps its quotes.
                if (typeof(T) == typeof(string))
                {
                    return (T)(object)value;
                }

                // Lower-casing lets "True" or "FALSE" parse as the JSON literals true and false.
                if (typeof(T) == typeof(bool))
                {
                    return jsonSettings.DeserializeObject<T>(value.ToLower());
                }

                return jsonSettings.DeserializeObject<T>(value);
            }

            return default(T);
        }
    }

    internal class JsonUnPackerParser<T> : IDataUnpackerParser<T>
    {
        public T Parse(string value)
        {
            if (value != null)
            {
                var jsonSettings = JsonProviderFactory.Create();

                if (typeof(T) == typeof(string))
                {
                    return (T)(object)value;
                }

                if (typeof(T) == typeof(bool))
                {
                    return jsonSettings.DeserializeObject<T>(value.ToLower());
                }

                // DateTime and nullable DateTime are parsed with Convert.ChangeType, which uses
                // the current culture, rather than as JSON. The boxed DateTime then unboxes into
                // either target type.
                if (typeof(T) == typeof(DateTime) || typeof(T) == typeof(DateTime?))
                {
                    return (T)Convert.ChangeType(value, typeof(DateTime));
                }

                return jsonSettings.DeserializeObject<T>(value);
            }

            return default(T);
        }
    }

    internal class JsonUnPackerParser : IDataUnpackerParser, IDataUnpackerParser<object>
    {
        private readonly Type _dataType;

        public JsonUnPackerParser(Type dataType)
        {
            _dataType = dataType;
        }

        public object Parse(string value)
        {
            // Only a string target skips the provider. Every other type, including null text, goes
            // to the provider's non-generic deserializer.
            if (_dataType == typeof(string))
            {
                return value;
            }

            return JsonProviderFactory.Create().DeserializeObject(value, _dataType);
        }
    }
}
