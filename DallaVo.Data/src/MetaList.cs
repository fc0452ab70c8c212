using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents the meta-data collection
    /// </summary>
    /// <typeparam name="TDwo">
    /// The type of the meta-data
    /// </typeparam>
    internal class MetaList<TDwo> : IMetaList<TDwo> where TDwo : IDw<TDwo>
    {
        private readonly IDictionary<string, TDwo> _list;
        private readonly IDwExpressionManager _exprManager;

        /// <summary>
        /// Gets the number of element.
        /// </summary>
        /// <returns>The number of element</returns>
        public int Count => _list.Count;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaList{TDwo}" /> class.
        /// </summary>
        /// <param name="exprManager">The expression manager.</param>
        public MetaList(IDwExpressionManager exprManager)
        {
            _exprManager = exprManager;
            // Names are matched without regard to case, so "Col1" and "COL1" refer to the same
            // element.
            _list = new Dictionary<string, TDwo>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaList{TDwo}" /> class.
        /// </summary>
        /// <param name="list">The meta-data list.</param>
        /// <param name="exprManager">The expression manager.</param>
        public MetaList(IEnumerable<TDwo> list, IDwExpressionManager exprManager) : this(exprManager)
        {
            // This replaces the empty dictionary set by the chained constructor; duplicate names
            // differing only in case make ToDictionary throw.
            _list = list.ToDictionary(m => m.Name, m => m, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies all keys on each call, so indexing by position costs O(n) and relies on the
        /// dictionary's enumeration order.
        /// </summary>
        protected string GetName(int index) => _list.Keys.ToArray()[index];

        /// <summary>
        /// Gets or sets the <see cref="TDwo"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">index;Index was out of range.</exception>
        public TDwo this[int index]
        {
            get => _list[GetName(index)];

            // Replaces the value under an existing name; the stored name key stays the same even
            // if the new item's Name differs.
            set => _list[GetName(index)] = value;

        }

        /// <summary>
        /// Gets or sets the <see cref="TDwo"/> with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException">name; The name was out of range.</exception>
        public TDwo this[string name]
        {
            get => _list[name];

            // Unlike Add, this stores the item without merging its expression manager and
            // overwrites any existing entry.
            set => _list[name] = value;
        }

        /// <summary>
        /// Adds the specified meta-data to this list.
        /// </summary>
        /// <param name="item">The meta data.</param>
        public void Add(TDwo item)
        {
            // An item whose name is already present is ignored silently; the first one added wins.
            if (!_list.ContainsKey(item.Name))
            {
                // The item's expressions are merged into the list's manager and the item is
                // rebound to it, so all members share one manager. The cast assumes the list's
                // manager is a DwExpressionManager.
                if (item is DwElement<TDwo> element)
                {
                    ((DwExpressionManager)_exprManager).Merge(element.ExprManager);
                    element.ExprManager = _exprManager;
                }
                _list.Add(item.Name, item);
            }
        }

        /// <summary>
        /// Determines whether this instance contains object with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the instance contains the object specified in parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Exists(string name)
        {
            return _list.ContainsKey(name);
        }

        /// <summary>
        /// Finds the element by the specified name.
        /// </summary>
        /// <param name="name">The name of element.</param>
        /// <returns>The specified element.</returns>
        public TDwo Find(string name)
        {
            // Returns the type's default, null for reference types, when the name is absent
            // instead of throwing.
            if (_list.TryGetValue(name, out var element))
            {
                return element;
            }
            return default;
        }

        /// <summary>
        /// Removes the whole element from an element list.
        /// </summary>
        /// <param name="name">The element name.</param>
        /// <returns>Returns <see cref="bool"/>.</returns>
        public bool Remove(string name) => _list.Remove(name);

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public IEnumerator<TDwo> GetEnumerator() => _list.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Clones meta list
        /// </summary>
        /// <returns>The cloned meta-data list.</returns>
        internal IMetaList<TDwo> Clone(IDwExpressionManager exprManager)
        {
            // Each element is cloned with the new manager and the clone list is rebuilt keyed by
            // each clone's Name.
            return new MetaList<TDwo>(_list.Select(m => m.Value.Clone(exprManager)), exprManager);
        }
    }

    internal static class MetaListClone
    {
        public static IMetaList<TDwo> Clone<TDwo>(this IMetaList<TDwo> list, IDwExpressionManager exprManager) where TDwo : IDw<TDwo>
        {
            // A null list clones to null so optional lists can be copied without a check.
            if (list == null)
            {
                return null;
            }

            // Assumes every IMetaList is a MetaList; any other implementation throws
            // InvalidCastException.
            return ((MetaList<TDwo>)list).Clone(exprManager);
        }
    }
}
