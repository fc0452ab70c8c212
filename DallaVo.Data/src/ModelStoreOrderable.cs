/*
 * Builds a deferred LINQ ordering over a model sequence and hands the sorted result to a callback.
 * Create starts the chain, ThenBy and ThenByDescending add keys, and Sort runs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
	internal class ModelStoreOrderable<TModel>
	: IOrderable<TModel>
	{
		#region Fields

		private readonly IEnumerable<TModel> _list;
		private readonly Action<IEnumerable<TModel>> _callback;
		private IOrderedEnumerable<TModel> _ordered;

		#endregion

		#region Constructors

		public ModelStoreOrderable(IEnumerable<TModel> list, Action<IEnumerable<TModel>> callback)
		{
			_list = list;
			_callback = callback;
		}

		#endregion

		#region IOrderable<TModel> Members

		/// <summary>
		/// Each call starts over from _list, so a second Create drops every earlier key.
		/// </summary>
		public IOrderable<TModel> Create<TKey>(Func<TModel, TKey> keySelector, bool isAsc)
		{
			if (isAsc)
			{
				_ordered = _list.OrderBy(keySelector);
			}
			else
			{
				_ordered = _list.OrderByDescending(keySelector);
			}
			return this;
		}

		/// <summary>
		/// Nothing is sorted before this point; ToList runs the ordering over _list as it stands
		/// now.
		/// </summary>
		public bool Sort()
		{
			_callback(_ordered.ToList());
			return true;
		}

		/// <summary>
		/// Create must run first, since this extends _ordered.
		/// </summary>
		public IOrderable<TModel> ThenBy<TKey>(Func<TModel, TKey> keySelector)
		{
			_ordered = _ordered.ThenBy(keySelector);
			return this;
		}

		public IOrderable<TModel> ThenByDescending<TKey>(Func<TModel, TKey> keySelector)
		{
			_ordered = _ordered.ThenByDescending(keySelector);
			return this;
		}

		#endregion
	}
}
