/*
 * Splits incoming JSON or XML text into its top-level entries once, at construction. Each entry is
 * kept as raw text in a case-insensitive map, so later lookups only parse the single value asked
 * for.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    public class DataUnpacker : IDataUnpacker
    {
        readonly IDictionary<string, string> _raws;

        public DataUnpacker(string raw, DataFormat format)
        {
            Raw = raw;
            DataFormat = format;
            _raws = Init(raw, format);
        }

        public DataFormat DataFormat { get; }

        /// <summary>
        /// Keeps the text as given; removing keys changes only the map, not this value.
        /// </summary>
        public string Raw { get; }

        public int Count => _raws.Count;

        public string[] Keys => _raws.Keys.ToArray();

        public bool ContainsKey(string key)
        {
            return _raws.ContainsKey(key);
        }

        public string GetRaw(string key)
        {
            // A missing key returns an empty string rather than throwing.
            if (_raws.ContainsKey(key))
                return _raws[key];
            return string.Empty;
        }

        public bool RemoveKey(string key)
        {
            return _raws.Remove(key);
        }

        private IDictionary<string, string> Init(string raw, DataFormat format)
        {
            var reader = DataFormaterFactory.GetDataReader(raw, format);
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // The first Read moves onto the root, and each ReadAsRaw then consumes one child. A
            // name that repeats, ignoring case, makes Add throw and stops construction.
            if (reader.Read())
            {
                while (!reader.IsEnd)
                {
                    var nodeValue = reader.ReadAsRaw();
                    dict.Add(nodeValue.Name, nodeValue.ToString());
                }
            }

            return dict;
        }
    }
}
