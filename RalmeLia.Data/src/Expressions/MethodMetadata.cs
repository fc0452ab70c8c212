using System.Collections.Generic;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// Method metadata: all overloads gathered under one method name (the metadata key).
    /// </summary>
    public class MethodMetadata<TData, TParam> : Metadata<TData>
    {
        private readonly List<MethodDataInfo<TData, TParam>> _overLoads;

        /// <summary>
        /// The metadata value is the first overload's body. Overloads added later leave it
        /// unchanged.
        /// </summary>
        public MethodMetadata(string name, MethodDataInfo<TData, TParam> method) : base(name, method.Body)
        {
            _overLoads = new List<MethodDataInfo<TData, TParam>> { method };
        }

        /// <summary>
        /// Copies the name and overloads of another metadata.
        /// </summary>
        public MethodMetadata(MethodMetadata<TData, TParam> metadata) : base(metadata.Key, metadata.Value)
        {
            // A new list is made, so adding overloads to the copy leaves the source unchanged. The
            // overload objects themselves are shared.
            _overLoads = new List<MethodDataInfo<TData, TParam>>(metadata.OverLoads);
        }

        public override MetadataType Type => MetadataType.Method;

        public IReadOnlyList<MethodDataInfo<TData, TParam>> OverLoads => _overLoads;

        public virtual void AddMethod(MethodDataInfo<TData, TParam> method)
        {
            // Appends without any duplicate check.
            _overLoads.Add(method);
        }

        public void AddMethods(IEnumerable<MethodDataInfo<TData, TParam>> methods)
        {
            foreach (var method in methods)
            {
                // Goes through the virtual AddMethod so subclass overrides apply to each item.
                AddMethod(method);
            }
        }
    }
}
