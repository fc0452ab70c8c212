/*
 * Adapts the base simple read formatter to the DataWindow read interface: only the Primary buffer
 * yields model entries, and the child and meta-column lookups return null.
 */
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DSSimpleReadFormater<TModel> : SimpleReadFormater<TModel>, IDwDataReadFormater<TModel>
{
    public DSSimpleReadFormater(INodeReader root, IModelMeta modelMeta, DataFormatSetting setting) : base(root, modelMeta, setting)
    {
    }

    public IDictionary<string, string> GetDwChilds()
    {
        return null;
    }

    public IDictionary<string, MetaColumn> GetMetaColumns()
    {
        return null;
    }

    public IEnumerable<IModelEntry<TModel>> GetModelEntries(DwBuffer rowsType)
    {
        // Every other buffer value gets null rather than an empty sequence, so callers must check
        // for null.
        return rowsType switch
        {
            DwBuffer.Primary => base.GetModelEntries(),
            _ => null,
        };
    }
}
