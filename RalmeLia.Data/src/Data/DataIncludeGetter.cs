/*
 * Reads a model or a list of models back from a packer or unpacker, then fills extra properties of
 * those models from separate keys nested under the same base key. A public constructor stores
 * either one model or a sequence, plus one source. Include and IncludeAll build a key for each
 * model from the base key, an optional list index and a property name. They format that key with
 * the source format's key formatter, fetch the raw text through GetRaw, parse it and write it into
 * the model through the model accessor. FirstOrDefault and ToList then hand the filled models
 * back, so the Include calls must come before them.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    internal class DataIncludeGetter<TModel> : IDataIncludeGetter<TModel>
    {
        /// <summary>
        /// Base key under which the models themselves were read; every included key is built
        /// beneath it.
        /// </summary>
        readonly string _key;
        /// <summary>
        /// True when the getter wraps _models rather than _model; set once by the constructor that
        /// was used.
        /// </summary>
        readonly bool _isList;
        readonly TModel _model;
        readonly IEnumerable<TModel> _models;
        readonly IModelAccessor<TModel> _accessor;
        /// <summary>
        /// Each public constructor sets only one of these two sources, and GetDataFormat and GetRaw
        /// check the packer first.
        /// </summary>
        readonly IDataUnpacker _dataUnpacker;
        readonly IDataPacker _dataPacker;

        public DataIncludeGetter(string key, TModel model, IDataUnpacker dataUnpacker) : this(key, false)
        {
            _model = model;
            _dataUnpacker = dataUnpacker;
        }

        public DataIncludeGetter(string key, IEnumerable<TModel> models, IDataUnpacker dataUnpacker) : this(key, true)
        {
            _models = models;
            _dataUnpacker = dataUnpacker;
        }

        public DataIncludeGetter(string key, TModel model, IDataPacker dataPacker) : this(key, false)
        {
            _model = model;
            _dataPacker = dataPacker;
        }

        public DataIncludeGetter(string key, IEnumerable<TModel> models, IDataPacker dataPacker) : this(key, true)
        {
            _models = models;
            _dataPacker = dataPacker;
        }

        /// <summary>
        /// Runs before the body of each public constructor through this(...) chaining, so _accessor
        /// is ready for Include whichever source was given.
        /// </summary>
        private DataIncludeGetter(string key, bool isList)
        {
            _key = key;
            _isList = isList;
            var factory = ModelFactoryFactory.Create<TModel>();
            _accessor = factory.GetAccessor();
        }

        public IDataIncludeGetter<TModel> Include<TKey>(string key, Expression<Func<TModel, TKey>> property)
        {
            // Only the Name of the extracted property is used, to set the value by name through
            // the accessor.
            var propertyInfo = property.ExtractProperty();
            var keyFormater = DataFormaterFactory.GetKeyFormater(GetDataFormat());
            // A raw value that is null, empty or whitespace leaves the property as it was instead
            // of overwriting it.
            void CoreRead(string name, TModel model)
            {
                var raw = GetRaw(name);
                if (!string.IsNullOrWhiteSpace(raw))
                {
                    var propName = propertyInfo.Name;
                    var value = DataParserFactory.GetUnpackerParser<TKey>(GetDataFormat()).Parse(raw);
                    _accessor.SetValue(model, propName, value);
                }
            }
            if (_isList)
            {
                // The index counts enumeration order, so it must match the order in which the list
                // was written.
                int index = 0;
                foreach (var model in _models)
                {
                    // The key nests the index under the base key and the property under that; for
                    // base "orders" and key "Items", the third model reads the key built from
                    // ("orders", 2) and "Items", written in the source format's key style.
                    var dataKey = new DataKey(new DataKey(_key, index++), new DataKey(key));
                    var name = keyFormater.Format(dataKey);
                    CoreRead(name, model);
                }
            }
            else
            {
                var name = keyFormater.Format(new DataKey(_key, key));
                CoreRead(name, _model);
            }
            return this;
        }

        public IDataIncludeGetter<TModel> IncludeAll()
        {
            // The cast requires the accessor's meta to be IPocoModelMeta; any other meta throws
            // InvalidCastException here.
            var modelMeta = (IPocoModelMeta)_accessor.ModelMeta;
            var embeddeds = modelMeta.EmbeddedProperties;
            var keyFormater = DataFormaterFactory.GetKeyFormater(GetDataFormat());
            void CoreRead(string name, TModel model, IPocoProperty embedded)
            {
                var raw = GetRaw(name);
                if (!string.IsNullOrWhiteSpace(raw))
                {
                    var propName = embedded.Name;
                    // Uses the non-generic parser with each embedded property's DataType, since
                    // the target type differs per property.
                    var value = DataParserFactory.GetUnpackerParser(embedded.DataType, GetDataFormat()).Parse(raw);
                    _accessor.SetValue(model, propName, value);
                }
            }
            // The outer loop is per embedded property, so the models are enumerated once for each
            // such property and the index restarts at zero each time.
            foreach (var embedded in embeddeds)
            {
                if (_isList)
                {
                    var index = 0;
                    foreach (var model in _models)
                    {
                        var dataKey = new DataKey(new DataKey(_key, index++), new DataKey(embedded.Name));
                        var name = keyFormater.Format(dataKey);
                        CoreRead(name, model, embedded);
                    }
                }
                else
                {
                    var name = keyFormater.Format(new DataKey(_key, embedded.Name));
                    CoreRead(name, _model, embedded);
                }
            }
            return this;
        }

        /// <summary>
        /// The packer wins when set; otherwise the unpacker given to the other constructors is
        /// used.
        /// </summary>
        private DataFormat GetDataFormat()
        {
            if(_dataPacker!=null)
                return _dataPacker.DataFormat;
            return _dataUnpacker.DataFormat;
        }

        private string GetRaw(string key)
        {
            if (_dataPacker != null)
                return _dataPacker.GetRaw(key);
            return _dataUnpacker.GetRaw(key);
        }

        public TModel FirstOrDefault()
        {
            // For a single model this returns it even when it is null, which happens when the key
            // had no raw value.
            if (!_isList)
                return _model;
            return _models.FirstOrDefault();
        }

        public IList<TModel> ToList()
        {
            // Single mode wraps the model in a new one-item list, so a null model gives a list
            // holding null.
            if (!_isList)
                return new List<TModel>() { _model };
            return _models.ToList();
        }
    }
}
