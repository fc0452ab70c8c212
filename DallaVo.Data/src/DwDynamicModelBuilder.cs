/*
 * Fluent builder that edits a DwDynamicModelMeta in place. Property lookups by name or index
 * return one cached property builder per property name, so repeated calls configure the same
 * instance. MappedTable, UpdateWhereStrategy and KeyModificationStrategy write straight into the
 * shared meta and return this for chaining.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;
using static System.StringComparer;

namespace DallaVo.Data
{
    internal class DwDynamicModelBuilder : IDwModelBuilder
    {
        private readonly DwDynamicModelMeta _modelMeta;
        private readonly IDictionary<string, IDwModelPropertyBuilder> _properties;

        public DwDynamicModelBuilder(IModelMeta dwModelMeta)
        {
            // Null and any IModelMeta that is not a DwDynamicModelMeta are rejected with
            // NotSupportedException.
            if (dwModelMeta == null || !(dwModelMeta is DwDynamicModelMeta dwDynamicModel))
            {
                throw new NotSupportedException();
            }
            
            _modelMeta = dwDynamicModel;
            // Case-insensitive keys match the case-insensitive name lookup, so "Name" and "NAME"
            // share one builder.
            _properties = new ConcurrentDictionary<string, IDwModelPropertyBuilder>(OrdinalIgnoreCase);
        }
        
        public IDwModelPropertyBuilder Property(string propertyName)
        {
            // Takes the first property whose name matches, ignoring case; an unknown name yields
            // null, which GetPropertyBuilder returns as null.
            var propertyMeta = _modelMeta.Properties
                .FirstOrDefault(m => m.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

            return GetPropertyBuilder(propertyMeta);
        }

        public IDwModelPropertyBuilder Property(int index)
        {
            // First property with this index; no match gives a null builder.
            var propertyMeta = _modelMeta.Properties
                .FirstOrDefault(m => m.Index == index);

            return GetPropertyBuilder(propertyMeta);
        }

        private IDwModelPropertyBuilder GetPropertyBuilder(IPropertyMeta property)
        {
            if (property == null) return null;
            
            // Reuses a cached builder so changes made through earlier calls are not lost.
            if (_properties.TryGetValue(property.Name, out IDwModelPropertyBuilder propertyFluentApi))
            {
                return propertyFluentApi;
            }

            propertyFluentApi = new DwDynamicModelPropertyBuilder(property);
            _properties.Add(property.Name, propertyFluentApi);

            return propertyFluentApi;
        }

        
        public IDwModelBuilder MappedTable(string table)
        {
            // Null, empty or whitespace clears table, schema and alias to empty strings.
            if (string.IsNullOrWhiteSpace(table))
            {
                _modelMeta.MappedTable = string.Empty;
                _modelMeta.MappedSchema = string.Empty;
                _modelMeta.MappedTableAlias = string.Empty;
                
                return this;
            }
            
            // "Orders" sets only MappedTable and leaves schema as it was; "dbo.Orders" gives
            // schema "dbo" and table "Orders"; "a.b.Orders" gives schema "a.b". The alias is not
            // changed on these paths.
            var tokens = table.Split('.');
            if (tokens.Length == 1)
            {
                _modelMeta.MappedTable = table;
            }
            else if (tokens.Length > 1)
            {
                // Keeps every token except the last and rejoins them with dots to form the schema.
                var schema = string.Join(".", tokens.TakeWhile((token, idx) => idx < tokens.Length - 1));
                _modelMeta.MappedSchema = schema;
                _modelMeta.MappedTable = tokens[tokens.Length - 1];
            }
            
            return this;
        }
        
        public IDwModelBuilder Procedure(string procedure)
        {
            return this;
        }

        public IDwModelBuilder UpdateWhereStrategy(UpdateWhereStrategy updateWhereStrategy)
        {
            _modelMeta.UpdateWhereStrategy = updateWhereStrategy;
            return this;
        }

        /// <summary>
        /// Stores the strategy in the meta's UpdateSqlStrategy.
        /// </summary>
        public IDwModelBuilder KeyModificationStrategy(UpdateSqlStrategy updateSqlStrategy)
        {
            _modelMeta.UpdateSqlStrategy = updateSqlStrategy;
            return this;
        }
    }
}
