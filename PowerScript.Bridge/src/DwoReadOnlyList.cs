/*
 * Gives read-only access to DataWindow objects keyed by name, ignoring case, both by name and by
 * position. It also offers a lookup that does not throw and filtering by band and level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	internal class DwoReadOnlyList<TDwo> : IDwoReadOnlyList<TDwo>
		where TDwo : IDwoReadOnly
	{
		protected IDictionary<string, TDwo> _list;
		protected IDwExpressionManager _exprManager;

		public DwoReadOnlyList(IDwExpressionManager exprManager)
		{
			_exprManager = exprManager;
			_list = new Dictionary<string, TDwo>(System.StringComparer.OrdinalIgnoreCase);
		}

		internal DwoReadOnlyList(IEnumerable<TDwo> list, IDwExpressionManager exprManager)
			: this(exprManager)
		{
			foreach (var m in list)
			{
				// Two objects whose names differ only in case collide, and Dictionary.Add throws
				// ArgumentException.
				_list.Add(m.Name, m);
			}
		}

		public TDwo this[string name] => _list[name];

		public TDwo this[int index] => _list[GetName(index)];

		/// <summary>
		/// The keys are copied into a new array on every call, so each positional access costs time
		/// proportional to the list size.
		/// </summary>
		protected string GetName(int index) => _list.Keys.ToArray()[index];

		public bool Exists(string name) => _list.ContainsKey(name);

		/// <summary>
		/// Unlike the indexer, Find returns default (null for reference types) instead of throwing
		/// for a missing name.
		/// </summary>
		public TDwo Find(string name)
		{
			TDwo result;
			if (_list.TryGetValue(name, out result))
				return result;

			return default(TDwo);
		}

		/// <summary>
		/// When no level is given, only objects at level 0 are returned.
		/// </summary>
		public IEnumerable<TDwo> FindByBand(DwBandType bandType, int level = 0)
			=> _list.Values.Where(m => m.Band == bandType && m.Level == level);

		public IEnumerator<TDwo> GetEnumerator() => _list.Values.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
