/*
 * Describes how a model type maps to the database: its table, alias and schema, and the
 * UpdateWhereStrategy used on update. It lists the properties in full, as keys, as updatable and
 * by name. IndexOf and NameOf convert between a property's name and its integer position, which is
 * the position taken by the accessor and change-tracker methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    public interface IModelMeta
    {
        string MappedTable { get; }

        string MappedTableAlias { get; }

        string MappedSchema { get; }

        Type ModelType { get; }

        int PropertyCount { get; }

        int IndexOf(string name);

        string NameOf(int index);
        
        bool Contains(string name);
        
        UpdateWhereStrategy UpdateWhereStrategy { get; }

        IReadOnlyList<IPropertyMeta> Properties { get; }

        IReadOnlyList<IPropertyMeta> KeyProperties { get; }

        IReadOnlyList<IUpdatableProperty> UpdatableProperties { get; }

        IReadOnlyDictionary<string, IPropertyMeta> PropertyMap { get; }
    }
}
