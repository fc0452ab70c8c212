/*
 * Declares TypeMapping lookup by CLR type, by database type name, or by both together.
 */
namespace RalmeLia.Data
{
    using System;

    public interface ITypeMapper
    {
        TypeMapping FindMapping(Type clrType);

        TypeMapping FindMapping(string dbTypeName);

        TypeMapping FindMapping(
            Type clrType,
            string dbTypeName);
    }
}
