/*
 * Keeps a set of models in which each value may appear at most once, with equality decided by the
 * HashSet's default comparer for TModel. Every add goes through the single-item AddIfNotExists,
 * which throws InvalidOperationException for a value already held. So the list constructor and the
 * batch add both stop at the first repeat, while removal never throws.
 */
using Antlr4.Runtime.Misc;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    internal interface IDuplicateChecker<TModel>
    {
        int Count { get; }

        bool Contains(TModel model);

        void AddIfNotExists(TModel model);

        void AddIfNotExists(IEnumerable<TModel> models);

        bool Remove(TModel model);

        void Remove(IEnumerable<TModel> models);

        void Clear();
    }


    public class DuplicateChecker<TModel> : IDuplicateChecker<TModel>
    {
        /// <summary>
        /// Reference types without an overridden Equals are matched by identity here.
        /// </summary>
        private readonly ISet<TModel> _models;

        public DuplicateChecker()
            : this(new List<TModel>())
        {
        }

        public DuplicateChecker(IList<TModel> models)
        {
            _models = new HashSet<TModel>();
            // A repeated value in the initial list makes the constructor throw.
            AddIfNotExists(models);
        }

        public int Count => _models.Count;

        public bool Contains(TModel model)
        {
            return _models.Contains(model);
        }

        public void AddIfNotExists(TModel model)
        {
            if (!Contains(model))
            {
                _models.Add(model);
            }
            else
            {
                throw new InvalidOperationException("The model is already in the store.");
            }
        }

        /// <summary>
        /// Items added before a duplicate stay in the set when the exception ends the loop; adding
        /// [a, b, a] to an empty checker keeps a and b, then throws.
        /// </summary>
        public void AddIfNotExists(IEnumerable<TModel> models)
        {
            foreach (var m in models)
            {
                AddIfNotExists(m);
            }
        }

        public bool Remove(TModel model)
        {
            return _models.Remove(model);
        }

        /// <summary>
        /// Values not present are skipped silently, as the single Remove just returns false for
        /// them.
        /// </summary>
        public void Remove(IEnumerable<TModel> models)
        {
            foreach(var m in models)
            {
                _models.Remove(m);
            }
        }

        public void Clear()
        {
            _models.Clear();
        }
    }
}
