/*
 * Reads rows from a node tree in which a "modelstore" node contains a "rows" node. Only the
 * primary buffer is supported, and child entries are reported as null.
 */
using System.Collections.Generic;

using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class MSStandardReadFormater<TModel> : StandardReadFormater<TModel>
    {
        protected const string ROWS = "rows";
        protected const string MODELSTORE = "modelstore";

        public MSStandardReadFormater(INodeReader root, IModelMeta modelMeta, DataFormatSetting setting)
            : base(root, modelMeta, setting)
        {
        }

        public override IDictionary<string, string> GetDwChilds()
        { return null; }

        public override IEnumerable<IModelEntry<TModel>> GetModelEntries()
        {
            return GetModelEntries(DwBuffer.Primary);
        }

        public override IEnumerable<IModelEntry<TModel>> GetModelEntries(DwBuffer rowsType)
        {
            // Other buffers and an exhausted store yield null rather than an empty sequence.
            if ((DwBuffer.Primary != rowsType) || _store.IsEnd)
            {
                return null;
            }

            // _isPrev means an earlier call already advanced to a node that was not "rows", so
            // that node is examined again without reading further.
            if (_isPrev)
            {
                if (string.IsNullOrWhiteSpace(_store.CurrentNodeName) || (_store.CurrentNodeName != MSStandardReadFormater<TModel>.ROWS))
                {
                    return null;
                }

                _isPrev = false;
            }
            else
            {
                if (!_store.Read())
                {
                    return null;
                }

                if (string.IsNullOrWhiteSpace(_store.CurrentNodeName) || (_store.CurrentNodeName != MSStandardReadFormater<TModel>.ROWS))
                {
                    // Keeps the node just read, so the next call inspects it instead of skipping
                    // past it.
                    _isPrev = true;
                    return null;
                }
            }

            _isPrev = false;

            return new ModelEntryLazyParser<TModel>(_store.ReadAsNode(), _modelMeta, _setting, _metaColumns, RowFormat.Normal);
        }

        protected override INodeReader GetStore(INodeReader root)
        {
            // Advances the root to the "modelstore" node before taking that node as the store
            // reader.
            MoveNext(root, MODELSTORE);

            return root.ReadAsNode();
        }
    }
}
