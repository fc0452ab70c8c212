/*
 * Adapts the ADO parameter base type to the builder parameter interface. It keeps a Name of its
 * own, a placeholder name with hyphens turned into underscores, and the base's CLR type as
 * DataType.
 */
using System;
using System.Data;

namespace RalmeLia.Data
{
    internal class SqlBuilderParameter : AdoDbParameter, ISqlBuilderParameter
    {
        public SqlBuilderParameter(string name, Type type, ParameterDirection direction = ParameterDirection.Input)
            : base("", null, type, direction)
        {
            this.Name = name;
        }

        public SqlBuilderParameter(string placeholdName, string name, Type type, ParameterDirection direction = ParameterDirection.Input)
            : this(name, type, direction)
        {
            // For example, a placeholder of "order-id" is stored as "order_id". A null placeholder
            // throws NullReferenceException here, after the chained constructor has already run.
            PlaceholdName = placeholdName.Replace('-', '_');
        }

        public string Name { get; set; }

        public string PlaceholdName { get; set; }

        public Type DataType => ClrType;
    }

}
