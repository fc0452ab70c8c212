/*
 * Reads rows given directly as an array, with no "dataobject" wrapper and no section tags. Init
 * hands back the root unchanged and GetStore scopes a node reader over it, so both entry methods
 * parse _store itself. The buffer argument only chooses between delete and normal row format.
 * Child-value maps are not available in this layout.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DSStandardRowReadFormater<TModel> : StandardReadFormater<TModel>
    {
        public DSStandardRowReadFormater(INodeReader root, IModelMeta modelMeta, DataFormatSetting setting) : 
            base(root, modelMeta, setting)
        {
        }

        public override IEnumerable<IModelEntry<TModel>> GetModelEntries()
        {
            return GetModelEntries(DwBuffer.Primary);
        }

        public override IEnumerable<IModelEntry<TModel>> GetModelEntries(DwBuffer dwBuffer)
        {
            if (_store.IsEnd)
                return null;
            // Unlike the dataobject reader, there is no preserve-changes option here: Delete
            // always parses in delete format.
            RowFormat rowFormat = dwBuffer == DwBuffer.Delete ? RowFormat.Delete : RowFormat.Normal;
            return new ModelEntryLazyParser<TModel>(_store, _modelMeta, _setting, _metaColumns, rowFormat);
        }

        /// <summary>
        /// Same selection as GetModelEntries, but the parser yields entries paired with an int key.
        /// It returns null once the store is at its end.
        /// </summary>
        public IEnumerable<KeyValuePair<int, IModelEntry>> GetStandardRowEntries(DwBuffer dwBuffer)
        {
            if (_store.IsEnd)
                return null;
            RowFormat rowFormat = dwBuffer == DwBuffer.Delete ? RowFormat.Delete : RowFormat.Normal;
            return new DwStandardRowLazyParser<TModel>(_store, _modelMeta, _setting, _metaColumns, rowFormat);
        }

        protected override INodeReader GetStore(INodeReader root)
        {
            return root.ReadAsNode();
        }

        protected override INodeReader Init(INodeReader root)
        {
            return root;
        }

        /// <summary>
        /// This layout has no "dwchilds" section, so the call always throws NotSupportedException.
        /// </summary>
        public override IDictionary<string, string> GetDwChilds()
        {
            throw new NotSupportedException();
        }
    }
}
