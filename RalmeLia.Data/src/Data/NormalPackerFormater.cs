/*
 * Wraps a value to be written in a requested data format. The normal formater serializes a model
 * through the parser for that format, while the raw formater returns its stored text unchanged for
 * any format.
 */
using System;

namespace RalmeLia.Data
{
    internal class NormalPackerFormater<TModel> : IDataPackerFormater
    {
        protected readonly TModel _model;
        protected readonly Type _modelType;

        public NormalPackerFormater(TModel value)
        {
            _model = value;
            // The runtime type is preferred so a derived instance serializes with its own members;
            // a null value falls back to TModel.
            _modelType = value?.GetType() ?? typeof(TModel);
        }

        public object Value => _model;

        public string Format(DataFormat format)
        {
            return DataParserFactory.GetDataPackerParser(format).Parse(_model, _modelType);
        }
    }

    internal class RawPackerFormater : IDataPackerFormater
    {
        private readonly string _raw;

        public RawPackerFormater(string rawValue)
        {
            _raw = rawValue;
        }

        public object Value => _raw;

        public string Format(DataFormat format)
        {
            return _raw;
        }
    }
}
