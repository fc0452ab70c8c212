/*
 * Builds a writable, name-keyed list of DataWindow objects on top of the read-only list's
 * case-insensitive dictionary. It adds creation from syntax, removal, deep cloning and a read-only
 * view.
 */
using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwoList<TDwo> : DwoReadOnlyList<TDwo>, IDwoList<TDwo>
		where TDwo : IDwo<TDwo>
	{
		TDwo IDwoList<TDwo>.this[int index]
		{
			// A position is turned into the key at that place in the dictionary's key order, and
			// the entry is then read or written under that key.
			get { return _list[GetName(index)]; }
			set { _list[GetName(index)] = value; }
		}

		TDwo IDwoList<TDwo>.this[string name]
		{
			get { return _list[name]; }
			set { _list[name] = value; }
		}

		public DwoList(IDwExpressionManager exprManager)
			: base(exprManager)
		{
		}

		internal DwoList(IEnumerable<TDwo> list, IDwExpressionManager exprManager)
			: base(list, exprManager)
		{
		}

		/// <summary>
		/// The new object is created by the factory, filled by Modify, and stored under the name it
		/// ends up with. Dictionary.Add throws ArgumentException if that name already exists.
		/// </summary>
		public void Add(string syntax)
		{
			TDwo m = DwoFactory.Create<TDwo>(_exprManager);
			m.Modify(syntax);

			_list.Add(m.Name, m);
		}

		/// <summary>
		/// 동일 인스턴스를 복사하기 때문에 내부에서만 사용해야 한다.
		/// </summary>
		/// <param name="dwo"></param>
		internal void Add(TDwo dwo)
		{
			// A name that is already present is ignored, so the existing entry stays.
			if (!_list.ContainsKey(dwo.Name))
				_list.Add(dwo.Name, dwo);
		}

		public bool Remove(string name) => _list.Remove(name);

		public IDwoList<TDwo> Clone(IDwExpressionManager exprManager)
		{
			// Each entry is cloned onto the given expression manager, so the new list shares no
			// objects with this one.
			return new DwoList<TDwo>(_list.Select(m => DwClone.Clone<TDwo>(m.Value, exprManager)), exprManager);
		}

		public IDwoReadOnlyList<TDwoReadOnly> ToReadOnly<TDwoReadOnly>()
			where TDwoReadOnly : IDwoReadOnly
		{
			// The read-only view holds the same instances, not copies.
			return new DwoReadOnlyList<TDwoReadOnly>(_list.Select(m => (TDwoReadOnly)(object)m.Value), _exprManager);
		}
	}
}
