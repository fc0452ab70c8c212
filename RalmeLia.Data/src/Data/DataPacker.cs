/*
 * Collects named values for output and renders them as one JSON or XML object. Values live in a
 * case-insensitive map from key to a formatter, and formatting is put off until output. Keys added
 * as DataKey are also recorded in _replaces, so GetTextString can redraw them in the target
 * format's key style. Text passed to the constructor is split into its top-level entries, and each
 * one is kept as raw text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    public class DataPacker : IDataPacker
    {
        private const string SIMPLEROOT = "DataPacker";

        /// <summary>
        /// Maps the dot-and-bracket text form of a composite key back to its DataKey; only keys
        /// added through the DataKey overload appear here.
        /// </summary>
        readonly IDictionary<string, DataKey> _replaces;
        readonly IDictionary<string, IDataPackerFormater> _datas;

        public DataPacker() : this(DataFormat.Json)
        {

        }

        public DataPacker(DataFormat dataFormat) : this(string.Empty, dataFormat)
        {

        }

        public DataPacker(string raw, DataFormat dataFormat)
        {
            _replaces = new Dictionary<string, DataKey>(StringComparer.OrdinalIgnoreCase);
            _datas = new Dictionary<string, IDataPackerFormater>(StringComparer.OrdinalIgnoreCase);
            DataFormat = dataFormat;
            if (!string.IsNullOrEmpty(raw))
            {
                ParseRaw(raw);
            }
        }

        public int Count => _datas.Count;

        public string[] Keys => _datas.Keys.ToArray();

        /// <summary>
        /// Recomputed on every read by writing all entries in the packer's own format.
        /// </summary>
        public string Raw => GetTextString(DataFormat);

        public DataFormat DataFormat { get; }

        public void AddRaw(string key, string value)
        {
            _datas.Add(key, new RawPackerFormater(value));
        }

        public bool ContainsKey(string key)
        {
            return _datas.ContainsKey(key);
        }

        public bool RemoveKey(string key)
        {
            // A composite key is dropped from both maps; because of &&, _replaces is only touched
            // when the data entry was actually removed.
            if (_replaces.ContainsKey(key))
                return _datas.Remove(key) && _replaces.Remove(key);
            return _datas.Remove(key);
        }

        internal void AddFormater(string key, IDataPackerFormater formater)
        {
            _datas.Add(key, formater);
        }

        internal void AddFormater(DataKey key, IDataPackerFormater formater)
        {
            // Stored under a fixed dot-and-bracket text name so string lookups work regardless of
            // output format, while the DataKey is kept for rendering.
            var name = key.ToTextString(".", "[", "]");
            _datas.Add(name, formater);
            _replaces.Add(name, key);
        }

        public string GetTextString(DataFormat format)
        {
            var dataWriter = DataFormaterFactory.GetDataWriter(format);
            var keyFormater = DataFormaterFactory.GetKeyFormater(format);
            // All entries are written as members of one object named by SIMPLEROOT.
            var objWriter = dataWriter.WriteAsObject(SIMPLEROOT);
            foreach (var item in _datas)
            {
                var key = item.Key;
                if (_replaces.TryGetValue(key, out DataKey dataKey))
                {
                    // Composite keys are re-formatted for the target format; plain string keys are
                    // written as stored.
                    key = keyFormater.Format(dataKey);
                }
                var value = item.Value.Format(format);
                // Each formatted value is inserted as raw text, so it must already be valid in the
                // target format.
                objWriter.WriteAsValue(key).WriteRawValue(value);
            }
            dataWriter.WriteEndObject();
            return dataWriter.ToString();
        }

        public string GetRaw(string key)
        {
            if (_datas.TryGetValue(key, out IDataPackerFormater value))
            {
                // Strings added as values come back as their bare text rather than in formatted
                // form, such as a quoted JSON string.
                if (value is NormalPackerFormater<string>)
                    return (string)value.Value;
                return value.Format(DataFormat);
            }
            // Missing keys give an empty string, which the extension methods treat as no value.
            return string.Empty;
        }

        private void ParseRaw(string raw)
        {
            var reader = DataFormaterFactory.GetDataReader(raw, DataFormat);
            // The first Read moves onto the root object, and each ReadAsRaw then consumes one
            // child until the reader reports its end. A name that repeats, ignoring case, makes
            // Add throw.
            if (reader.Read())
            {
                while (!reader.IsEnd)
                {
                    var value = reader.ReadAsRaw();
                    _datas.Add(value.Name, new RawPackerFormater(value.ToString()));
                }
            }
        }
    }
}
