using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    /// <summary>
    /// Base of every provider's type mapper: finds mappings in the provider's CLR type and
    /// database type tables. A sized name such as varchar(20) that is not in the table is made by
    /// cloning the mapping of its base name with the size.
    /// </summary>
    public abstract class TypeMapper : ITypeMapper
    {
        private readonly ConcurrentDictionary<string, TypeMapping> _explicitMappings
            = new ConcurrentDictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase);

        protected TypeMapper(IDataContextOptions options)
        {
            Options = options;
        }

        protected IDataContextOptions Options { get; }

        public virtual IByteArrayTypeMapper ByteArrayMapper => null;

        public virtual IStringTypeMapper StringMapper => null;

        protected abstract IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings();

        protected abstract IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings();

        /// <summary>
        /// Throws when the type name may not be used as given; the base accepts every name.
        /// </summary>
        public virtual void ValidateTypeName(string dbTypeName)
        {
        }

        /// <summary>
        /// Looks the CLR type up as it is; null when it is not in the table.
        /// </summary>
        public virtual TypeMapping FindMapping(Type clrType)
        {
            if (clrType == null) throw new ArgumentNullException(nameof(clrType));

            return GetClrTypeMappings().TryGetValue(clrType, out var mapping) ? mapping : null;
        }

        /// <summary>
        /// Looks the name up in the table, then as a sized name; the result is kept per name.
        /// Null or blank names and unknown names give null.
        /// </summary>
        public virtual TypeMapping FindMapping(string dbTypeName)
        {
            if (string.IsNullOrWhiteSpace(dbTypeName))
            {
                return null;
            }

            if (_explicitMappings.TryGetValue(dbTypeName, out var mapping))
            {
                return mapping;
            }

            mapping = CreateMappingFromDbType(dbTypeName.Trim());
            if (mapping != null)
            {
                _explicitMappings.TryAdd(dbTypeName, mapping);
            }

            return mapping;
        }

        /// <summary>
        /// The database name comes first; the CLR type is used when the name is blank or unknown.
        /// </summary>
        public virtual TypeMapping FindMapping(Type clrType, string dbTypeName)
        {
            TypeMapping mapping = null;
            if (!string.IsNullOrWhiteSpace(dbTypeName))
            {
                mapping = FindMapping(dbTypeName);
            }

            return mapping ?? (clrType != null ? FindMapping(clrType) : null);
        }

        /// <summary>
        /// An exact name gives its mapping. For a name with a size, e.g. varchar(20) or
        /// decimal(10,2), the base name's mapping is cloned with the first number as size (the
        /// base mapping itself when the size is the same or cannot be read).
        /// </summary>
        protected virtual TypeMapping CreateMappingFromDbType(string dbTypeName)
        {
            var dbTypeMappings = GetDbTypeMappings();
            if (dbTypeMappings.TryGetValue(dbTypeName, out var mapping))
            {
                return mapping;
            }

            var openParen = dbTypeName.IndexOf('(');
            if (openParen > 0
                && dbTypeMappings.TryGetValue(dbTypeName.Substring(0, openParen).Trim(), out mapping))
            {
                var closeParen = dbTypeName.IndexOf(')', openParen + 1);
                if (closeParen > openParen)
                {
                    var sizeText = dbTypeName.Substring(openParen + 1, closeParen - openParen - 1).Split(',')[0].Trim();
                    if (int.TryParse(sizeText, out var size) && mapping.Size != size)
                    {
                        return mapping.Clone(dbTypeName, size);
                    }
                }

                return mapping;
            }

            return null;
        }
    }
}
