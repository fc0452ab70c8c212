/*
 * Keeps an ordered list of SQL elements for one clause of a query and reports every mutation
 * through a callback supplied by the owner. Structural edits call the callback with null, while
 * AddParameter and AddParameters call it once per parameter and store nothing themselves. Any
 * record of parameters is therefore kept by whoever owns the callback. Read-only members such as
 * Contains, IndexOf, CopyTo, TryGet and enumeration never call it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    internal class SqlBuildClause: IList<SqlElement>
    {
        protected List<SqlElement> _elements;
        /// <summary>
        /// Receives null for element changes, and a parameter for each parameter registration.
        /// </summary>
        protected Action<ISqlParameter?> _changed;

        public SqlBuildClause(Action<ISqlParameter?> changed)
        {
            _changed = changed;
            _elements = new List<SqlElement>();
        }

        public void AddParameter(ISqlParameter parameter)
        {
            Changed(parameter);
        }

        /// <summary>
        /// An empty sequence produces no callback at all.
        /// </summary>
        public void AddParameters(IEnumerable<ISqlParameter> parameters)
        {
            foreach (var p in parameters)
            {
                Changed(p);
            }
        }

        public SqlElement this[int index]
        {
            get => _elements[index];
            set
            {
                _elements[index] = value;
                Changed();
            }
        }

        public int Count => _elements.Count;
        public bool IsReadOnly => false;

        public void Add(SqlElement item)
        {
            _elements.Add(item);
            Changed();
        }

        public void AddRange(IEnumerable<SqlElement> items)
        {
            _elements.AddRange(items);
            Changed();
        }

        public void Clear()
        {
            _elements.Clear();
            Changed();
        }

        public bool Contains(SqlElement item)
        {
            return _elements.Contains(item);
        }

        public bool Has<TElement>()
        {
            return _elements.Exists(m => m is TElement);
        }

        public void CopyTo(SqlElement[] array, int arrayIndex)
        {
            _elements.CopyTo(array, arrayIndex);
        }

        public int IndexOf(SqlElement item)
        {
            return _elements.IndexOf(item);
        }

        public void Insert(int index, SqlElement item)
        {
            _elements.Insert(index, item);
            Changed();
        }

        public void InsertRange(int index, IEnumerable<SqlElement> items)
        {
            _elements.InsertRange(index, items);
            Changed();
        }

        public bool Remove(SqlElement item)
        {
            // The callback fires only when an element was actually removed.
            if (_elements.Remove(item))
            {
                Changed();
                return true;
            }

            return false;
        }

        public void RemoveAt(int index)
        {
            _elements.RemoveAt(index);
            Changed();
        }

        public int RemoveAll(Predicate<SqlElement> predicate)
        {
            // Notifies before removing, so the callback fires even when the predicate matches
            // nothing.
            Changed();
            return _elements.RemoveAll(predicate);
        }

        /// <summary>
        /// Returns the first element of the requested type in list order. For example, with [Join,
        /// Where], TryGet of WhereElement yields the Where at index 1. With none present, it
        /// returns false and null.
        /// </summary>
        public bool TryGet<TElement>(out TElement? element) where TElement : SqlElement
        {
            var ele = _elements.FirstOrDefault(m => m is TElement);
            element = ele as TElement;
            return ele != null;
        }

        public bool TryGet<TElement>(Predicate<TElement> predicate, out TElement? element) where TElement : SqlElement
        {
            var ele = _elements.FirstOrDefault(m =>
            {
                if (m is TElement e)
                {
                    return predicate(e);
                }

                return false;
            });
            element = ele as TElement;
            return ele != null;
        }

        public IEnumerator<SqlElement> GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Each element is cloned, and the copy reports to the new callback only, not to this
        /// clause's callback.
        /// </summary>
        public SqlBuildClause Clone(Action<ISqlParameter?> changed)
        {
            return new SqlBuildClause(changed)
            {
                _elements = _elements.Select(m => m.Clone()).ToList()
            };
        }

        public void Changed()
        {
            Changed(null);
        }

        private void Changed(ISqlParameter? sqlParameter)
        {
            _changed(sqlParameter);
        }
    }
}
