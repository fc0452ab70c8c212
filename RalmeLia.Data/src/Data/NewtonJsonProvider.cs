/*
 * Implements IJsonProvider on Newtonsoft.Json. Node readers come from JNodeReader.Parse, and node
 * writers are new JNodeWriter instances. Whole-object serialization goes straight to JsonConvert,
 * using its defaults unless a settings object is passed.
 */
using Newtonsoft.Json;
using System;

namespace RalmeLia.Data
{
    internal class NewtonJsonProvider : IJsonProvider
    {
        public INodeReader GetNodeReader(string raw)
        {
            return JNodeReader.Parse(raw);
        }

        public INodeWriter GetNodeWriter()
        {
            return new JNodeWriter();
        }

        public string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public string SerializeObject(object value, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public T DeserializeObject<T>(string value) => JsonConvert.DeserializeObject<T>(value);

        public object? DeserializeObject(string value, Type type) => JsonConvert.DeserializeObject(value, type);
    }
}
