/*
 * Reads a node tree in the simple row format by passing the root reader, metadata and setting to a
 * lazy entry parser with no meta columns. The formater has no name and reports FormatType.Simple.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class SimpleReadFormater<TModel> : IDataReadFormater<TModel>
    {
        protected readonly INodeReader _root;
        protected readonly IModelMeta _modelMeta;
        protected readonly DataFormatSetting _setting;

        public SimpleReadFormater(INodeReader root, IModelMeta modelMeta, DataFormatSetting setting)
        {
            _root = root;
            _setting = setting;
            _modelMeta = modelMeta;
        }

        public string Name => null;

        public FormatType Type => FormatType.Simple;

        /// <summary>
        /// Each call builds a new parser over the same root reader instance.
        /// </summary>
        public IEnumerable<IModelEntry<TModel>> GetModelEntries()
        {
            return new ModelEntryLazyParser<TModel>(_root, _modelMeta, _setting, null, RowFormat.Simple);
        }
    }
}
