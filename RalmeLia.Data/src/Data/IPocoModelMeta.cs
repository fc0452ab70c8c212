/*
 * Model metadata for plain class models. It narrows PropertyMap and KeyProperties to IPocoProperty
 * and adds filtered lists: embedded, cascade-create, cascade-delete, default-value and set-value
 * properties. Every list except the default-value one has a matching Has flag.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    public interface IPocoModelMeta : IModelMeta
    {
        public bool HasEmbeddedProperties { get; }

        public bool HasCascadeCreateProperties { get; }

        public bool HasCascadeDeleteProperties { get; }

        bool HasSetValueProperties { get; }

        IReadOnlyList<IPocoProperty> SetValueProperties { get; }

        /// <summary>
        /// The new modifier hides the IModelMeta member: code holding the base interface still gets
        /// the IPropertyMeta-typed map.
        /// </summary>
        new IReadOnlyDictionary<string, IPocoProperty> PropertyMap { get; }

        new IReadOnlyList<IPocoProperty> KeyProperties { get; }

        IReadOnlyList<IPocoProperty> EmbeddedProperties { get; }

        IReadOnlyList<IPocoProperty> CascadeCreateProperties { get; }

        IReadOnlyList<IPocoProperty> CascadeDeleteProperties { get; }

        IReadOnlyList<IPocoProperty> DefaultValueProperties { get; }
    }
}
