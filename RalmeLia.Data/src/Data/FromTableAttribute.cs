using System.ComponentModel.DataAnnotations.Schema;

namespace RalmeLia.Data
{
    /// <summary>
    /// A table the model reads FROM, optionally with an alias and a raw WHERE text. The first one
    /// declared, when the model has no [Table], is the model's mapped table. Ids are given by
    /// ModelAttributeInfo in declaration order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public class FromTableAttribute : TableAttribute, IFromTable
    {
        public FromTableAttribute(string name) : base(name)
        {
        }

        public int Id { get; internal set; }

        public string Alias { get; set; }

        public string WhereRaw { get; set; }

        public bool AliasDefined => !string.IsNullOrWhiteSpace(Alias);
    }
}
