/*
 * Builds case-insensitive name-to-type maps from a DwMeta. Properties holds the CLR types of the
 * table columns, and Computes holds each compute name typed by the model property of the same
 * name, or object when there is no model or no match.
 */
using System;
using System.Collections.Generic;

namespace DallaVo.Data
{
    internal class DwPropertyData
    {
        public IReadOnlyDictionary<string, Type> Computes { get; }
        public IReadOnlyDictionary<string, Type> Properties { get; }

        public DwPropertyData(DwMeta dwMeta)
        {
            var columns = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (var col in dwMeta.DataWindow.Table.Columns)
            {
                // Column names that differ only in case collapse to one entry, and the later
                // column's type wins.
                columns[col.Name] = col.ClrType;
            }

            var props = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            if (dwMeta.ModelMeta != null)
            {
                foreach (var p in dwMeta.ModelMeta.Properties)
                {
                    props[p.Name] = p.DataType;
                }
            }

            var computes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (var c in ((IDwMeta)dwMeta).Computes)
            {
                // For example, a compute "Total" with a model property "total" of type decimal is
                // mapped to decimal, while a compute with no matching property is mapped to
                // object.
                if (!props.TryGetValue(c.Name, out var t))
                    t = typeof(object);
                computes[c.Name] = t;
            }

            Computes = computes;
            Properties = columns;
        }
    }
}
