using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// A list of objects seen as the meta list of what they describe, e.g. the column objects of a
/// definition as its column metas. Reads and changes go to the object list.
/// </summary>
internal class DwoMetaList<TMeta, TDwo> : IMetaList<TMeta> where TDwo : IDwo<TDwo>, TMeta
{
    private readonly IDwoList<TDwo> _list;

    public DwoMetaList(IDwoList<TDwo> list) => _list = list;

    public int Count => _list.Count();

    public TMeta this[int index] { get => _list[index]; set => _list[index] = (TDwo)value; }

    public TMeta this[string name] { get => _list[name]; set => _list[name] = (TDwo)value; }

    public TMeta? Find(string name) => _list.Find(name);

    public bool Exists(string name) => _list.Exists(name);

    public void Add(TMeta item) => ((DwoList<TDwo>)_list).Add((TDwo)item);

    public bool Remove(string name) => _list.Remove(name);

    public IEnumerator<TMeta> GetEnumerator() => _list.Cast<TMeta>().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
