/*
 * Adapts a data-annotations ColumnAttribute to IColumn: the name is copied once, so code in this
 * assembly can rename the column, while Order and TypeName still read the attribute.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace RalmeLia.Data
{
    public class ColumnAttributeInfo : IColumn
    {
        private readonly ColumnAttribute _columnAttribute;
        public ColumnAttributeInfo(ColumnAttribute columnAttribute)
        {
            _columnAttribute = columnAttribute;
            Name = _columnAttribute.Name;
        }

        public string Name { get; internal set; }

        public int Order => _columnAttribute.Order;

        public string TypeName => _columnAttribute.TypeName;

        /// <summary>
        /// Tests the attribute's own name rather than the current Name, so a rename does not change
        /// this flag.
        /// </summary>
        public bool NameDefined => !string.IsNullOrWhiteSpace(_columnAttribute.Name);
    }
}
