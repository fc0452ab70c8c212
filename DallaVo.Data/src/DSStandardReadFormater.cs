/*
 * Reads the standard "dataobject" layout, handing out rows for the primary, filter and delete
 * buffers and a map of child values. Every method works on the inherited _store cursor and the
 * _isPrev flag. When a call reads a node whose name is not the tag it wants, it sets _isPrev and
 * returns null, so the next call can take that same node without reading past it. Callers
 * therefore have to ask for sections in the order they appear in the data.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DSStandardReadFormater<TModel> : StandardReadFormater<TModel>
    {
        /// <summary>
        /// When true, delete-buffer rows are parsed in normal row format instead of delete format.
        /// </summary>
        private readonly bool _preserveChanges;

        protected const string DATAOBJECT = "dataobject";
        protected const string PRIMARY_ROWS = "primary-rows";
        protected const string FILTER_ROWS = "filter-rows";
        protected const string DELETE_ROWS = "delete-rows";
        protected const string DW_CHILDS = "dwchilds";

        public DSStandardReadFormater(INodeReader root, IModelMeta modelMeta, DataFormatSetting setting,
            bool preserveChanges) : base(root, modelMeta, setting)
        {
            _preserveChanges = preserveChanges;
        }

        public override IEnumerable<IModelEntry<TModel>> GetModelEntries()
        {
            return GetModelEntries(DwBuffer.Primary);
        }

        public override IEnumerable<IModelEntry<TModel>> GetModelEntries(DwBuffer rowsType)
        {
            string rowTag = null;
            switch (rowsType)
            {
                case DwBuffer.Filter:
                    rowTag = FILTER_ROWS;
                    break;
                case DwBuffer.Delete:
                    rowTag = DELETE_ROWS;
                    break;
                default:
                    rowTag = PRIMARY_ROWS;
                    break;
            }
            // Once the store is exhausted, every section request returns null.
            if (_store.IsEnd)
                return null;
            // _isPrev means an earlier call already read the current node but left it because the
            // tag did not match, so it is reused here instead of reading further.
            if (_isPrev)
            {
                if (String.IsNullOrWhiteSpace(_store.CurrentNodeName) || _store.CurrentNodeName != rowTag)
                    return null;
                _isPrev = false;
            }
            else
            {
                if (!_store.Read())
                    return null;
                if (String.IsNullOrWhiteSpace(_store.CurrentNodeName) || _store.CurrentNodeName != rowTag)
                {
                    // Leaves the node for the next request. For example, a primary request that
                    // lands on "filter-rows" returns null, and a following filter request then
                    // claims that node.
                    _isPrev = true;
                    return null;
                }
            }
            // With Delete and _preserveChanges false this gives RowFormat.Delete; with Delete and
            // true, or with any other buffer, it gives RowFormat.Normal.
            RowFormat rowFormat = rowsType == DwBuffer.Delete && !_preserveChanges ? RowFormat.Delete : RowFormat.Normal;
            return new ModelEntryLazyParser<TModel>(_store.ReadAsNode(), _modelMeta, _setting, _metaColumns, rowFormat);
        }

        /// <summary>
        /// Produces a case-insensitive name-to-raw-text map of the "dwchilds" node. Two names that
        /// differ only in case make Dictionary.Add throw ArgumentException.
        /// </summary>
        public override IDictionary<string, string> GetDwChilds()
        {
            if (_store.IsEnd)
                return null;
            if (_isPrev)
            {
                if (String.IsNullOrWhiteSpace(_store.CurrentNodeName) || _store.CurrentNodeName != DW_CHILDS)
                    return null;
            }
            else if (!_store.Read())
                return null;
            INodeReader reader = _store.ReadAsNode();
            Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (reader.Read())
            {
                // Takes each child as raw text until the scoped reader reports its end; an empty
                // node gives an empty map.
                while (!reader.IsEnd)
                {
                    IValueReader valueReader = reader.ReadAsRaw();
                    d.Add(valueReader.Name, valueReader.ToString());
                }
            }
            return d;
        }

        /// <summary>
        /// Moves the root to the "dataobject" node and scopes the store to it, so all later section
        /// reads stay inside that object.
        /// </summary>
        protected override INodeReader GetStore(INodeReader root)
        {
            MoveNext(root, new[] { DATAOBJECT });
            return root.ReadAsNode();
        }
    }
}
