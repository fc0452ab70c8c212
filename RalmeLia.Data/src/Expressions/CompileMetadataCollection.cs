/*
 * Metadata collection for compiled expressions that only accepts methods read from a class; every
 * other registration returns false and stores nothing. AddMethod<TClass> reads the class through
 * CompileMethodMetaParser and merges the result into the shared _methods dictionary, grouping
 * overloads under their method name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    class CompileMetadataCollection : MetadataCollection<Expression>
    {
        protected readonly object _lock = new object();
        protected virtual CompileMethodMetaParser MethodMetaParser { get; } = new CompileMethodMetaParser();

        public override bool AddGroup(string name, IEnumerable<string> conditions)
        {
            return false;
        }

        public override bool AddGroup(string name, Func<object, object> keySelector)
        {
            return false;
        }

        public override bool AddMethod<TClass>()
        {
            var type = typeof(TClass);

            var methods = MethodMetaParser.GetMethodMeta(type);

            foreach (var item in methods)
            {
                // Double-checked insert: the lock guards only the first registration of a name, so
                // two callers adding the same new name cannot both store an entry. When the name
                // already exists, the new overloads are appended to the existing entry, which the
                // cast expects to be a CompileMethodMetadata.
                if (!_methods.TryGetValue(item.Key, out var metadata))
                {
                    lock (_lock)
                    {
                        if (!_methods.TryGetValue(item.Key, out metadata))
                        {
                            _methods[item.Key] = item.Value;
                            continue;
                        }
                    }
                }
                ((CompileMethodMetadata)metadata).AddMethods(item.Value.OverLoads);
            }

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

        public override bool AddVariable(string name, object value)
        {
            return false;
        }
    }
}
