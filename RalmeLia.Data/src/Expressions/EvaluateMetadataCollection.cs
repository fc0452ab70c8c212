/*
 * Metadata collection for evaluation. It accepts methods only from a type's static description:
 * every other Add overload returns false without storing anything.
 */
using System.Collections.Generic;

namespace RalmeLia.Expressions
{
    internal class EvaluateMetadataCollection : MetadataCollection<EvaluateResult>
    {
        /// <summary>
        /// Serialises the insertion of new method names, so that two threads adding the same name
        /// do not overwrite each other.
        /// </summary>
        protected readonly object _lock = new();
        protected virtual EvaluateMethodMetaParser MethodMetaParser { get; } = new EvaluateMethodMetaParser();

        public override bool AddGroup(string name, IEnumerable<string> conditions)
        {
            return false;
        }

        public override bool AddGroup(string name, Func<object?, object?> keySelector)
        {
            return false;
        }

        public override bool AddMethod<TClass>()
        {
            Type type = typeof(TClass);
            // Parses the type's methods into EvaluateMethodMetadata, grouped by name.
            var methodMetas = this.MethodMetaParser.GetMethodMeta(type);

            foreach (var item in methodMetas)
            {
                // A lock-free check comes first, and the check is repeated inside the lock
                // (double-checked insertion).
                if (!this._methods.TryGetValue(item.Key, out var method))
                {
                    lock (this._lock)
                    {
                        if (!this._methods.TryGetValue(item.Key, out method))
                        {
                            // A name not yet present is stored as a whole, and continue skips the
                            // overload merge.
                            this._methods[item.Key] = item.Value;
                            continue;
                        }
                    }
                }

                ((EvaluateMethodMetadata)method).AddMethods(item.Value.OverLoads);
            }

            // This always returns true once all names have been processed.
            return true;
        }

        public override bool AddMethod<TClass>(TClass instance)
        {
            return false;
        }

        public override bool AddMethod(string name, Delegate method)
        {
            return false;
        }

        public override bool AddParameter(string name, Type type)
        {
            return false;
        }

        public override bool AddVariable(string name, object? value)
        {
            return false;
        }
    }
}
