/*
 * Full description of one property of a plain class model. It covers the column it maps to and its
 * order, the attribute info, and flags such as unmapped, embedded, foreign, computed, container,
 * and JSON or XML ignore. It also carries the embedded and cascade settings, the column, compute
 * and embedded descriptors, and any set-value operations. It combines property metadata with the
 * updatable and bindable contracts. IPropertySave separately exposes a SaveStrategy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    public interface IPocoProperty : IPropertyMeta, IUpdatableProperty, IBindableProperty
    {
        string ColumnName { get; }

        string ColumnAlias { get; }

        int ColumnOrder { get; }

        PropertyAttributeInfo Attribute { get; }

        bool IsNotMapped { get; }

        bool IsEmbedded { get; }

        bool IsForeign { get; }

        bool IsCompute { get; }

        bool IsContainerType { get; }

        bool IsJsonIgnore { get; }

        bool IsXmlIgnore { get; }
        
        Type EmbeddedType { get; }

        bool IsCascadeCreate { get; }

        bool IsCascadeDelete { get; }

        bool HasSetValueOperation { get; }

        ISqlColumn SqlColumn { get; }

        ISqlCompute SqlCompute { get; }

        ISqlEmbedded SqlEmbedded { get; }

        IModelEmbedded ModelEmbedded { get; }

        IReadOnlyList<ISetValue> SetValueOperations { get; }
    }

    public interface IPropertySave
    {
        SaveStrategy SaveStrategy { get; }
    }
}
