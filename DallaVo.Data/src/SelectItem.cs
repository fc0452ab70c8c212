/*
 * Describes one SELECT list item: its name or rebuilt expression, alias, table and schema
 * qualifiers, source offsets and text, and wildcard and expression flags.
 */
namespace DallaVo.Data
{
    internal class SelectItem : ISelectItem
    {
        public bool IsWildcard { get; set; }

        public bool IsExpression { get; set; }

        public int Offset { get; set; }

        public int EndOffset { get; set; }

        public string Name { get; set; }

        public string Alias { get; set; }

        public string TableName { get; set; }

        public string SchemaName { get; set; }

        public string Text { get; set; }
    }
}
