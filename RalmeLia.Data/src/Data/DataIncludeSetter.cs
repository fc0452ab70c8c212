/*
 * Writes the properties of a model or a list of models into a DataPacker as separate keys under
 * the model's base key, mirroring what DataIncludeGetter reads back. Each value is wrapped in a
 * NormalPackerFormater and added under a composite DataKey, so the packer can later render the key
 * in whichever format it is written out in.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    internal class DataIncludeSetter<TModel> : IDataIncludeSetter<TModel>
    {
        readonly string _key;
        readonly bool _isList;
        readonly TModel _model;
        readonly IEnumerable<TModel> _models;
        readonly IModelAccessor<TModel> _accessor;
        readonly IDataPacker _dataPacker;

        public DataIncludeSetter(string key, TModel model, IDataPacker packer) : this(key, packer, false)
        {
            _model = model;
        }

        public DataIncludeSetter(string key, IEnumerable<TModel> models, IDataPacker packer) : this(key, packer, true)
        {
            _models = models;
        }

        private DataIncludeSetter(string key, IDataPacker packer, bool isList)
        {
            _key = key;
            _isList = isList;
            _dataPacker = packer;
            var factory = ModelFactoryFactory.Create<TModel>();
            _accessor = factory.GetAccessor();
        }

        /// <summary>
        /// The property delegate is invoked once per model and its result is stored as is;
        /// formatting happens only when the packer is written out.
        /// </summary>
        public IDataIncludeSetter<TModel> Include<TKey>(string key, Func<TModel, TKey> property)
        {
            // Only the concrete DataPacker has AddFormater, so any other IDataPacker
            // implementation throws InvalidCastException here.
            var dataPacker = (DataPacker)_dataPacker;
            void AddValue(DataKey name, TModel model)
            {
                var dataValue = new NormalPackerFormater<TKey>(property.Invoke(model));
                // Adding the same composite key twice, such as calling Include twice with one key,
                // throws because the packer's maps use Add.
                dataPacker.AddFormater(name, dataValue);
            }
            if (_isList)
            {
                int index = 0;
                foreach (var model in _models)
                {
                    AddValue(new DataKey(new DataKey(_key, index++), new DataKey(key)), model);
                }
            }
            else
            {
                AddValue(new DataKey(_key, key), _model);
            }
            return this;
        }

        /// <summary>
        /// Returns void, so it ends the fluent chain; any Include calls must come before it.
        /// </summary>
        public void IncludeAll()
        {
            var dataPacker = (DataPacker)_dataPacker;
            var modelMeta = (IPocoModelMeta)_accessor.ModelMeta;
            var embeddeds = modelMeta.EmbeddedProperties;
            foreach (var embedded in embeddeds)
            {
                void AddValue(DataKey name, TModel model)
                {
                    // Reads each embedded property by name through the accessor, so values are
                    // boxed and wrapped as object.
                    var value = _accessor.GetValue(model, embedded.Name);
                    var dataValue = new NormalPackerFormater<object>(value);
                    dataPacker.AddFormater(name, dataValue);
                }
                if (_isList)
                {
                    var index = 0;
                    foreach (var model in _models)
                    {
                        var dataKey = new DataKey(new DataKey(_key, index++), new DataKey(embedded.Name));
                        AddValue(dataKey, model);
                    }
                }
                else
                {
                    AddValue(new DataKey(_key, embedded.Name), _model);
                }
            }
        }
    }
}
