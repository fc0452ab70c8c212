using System.ComponentModel.DataAnnotations.Schema;

namespace RalmeLia.Data
{
    /// <summary>
    /// A table joined to the model's tables with a raw ON text. Ids are given by
    /// ModelAttributeInfo in declaration order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public class JoinTableAttribute : TableAttribute, IJoinTable
    {
        public JoinTableAttribute(string name) : base(name)
        {
        }

        public int Id { get; internal set; }

        public string Alias { get; set; }

        public string OnRaw { get; set; }

        public SqlJoinType JoinType { get; set; }

        public bool AliasDefined => !string.IsNullOrWhiteSpace(Alias);
    }
}
