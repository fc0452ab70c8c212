using RalmeLia.Commons;

namespace RalmeLia.Data
{
    /// <summary>
    /// SQL Select 定义
    /// 如：[SqlSelect("GetOrders")]，[SqlSelect("GetSums", RawSelect = "SELECT COUNT(*) TotalCount, SUM(ProductQty) TotalQty From GetOrders")]
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public class SqlSelectAttribute : Attribute, ISqlSelect
    {
        /// <summary>
        /// Several selects may be declared per class. Each one is identified by its required
        /// SelectName.
        /// </summary>
        public SqlSelectAttribute(string selectName)
        {
            this.SelectName = selectName;

            Check.NotEmpty(selectName, nameof(selectName));
        }

        public string SelectName { get; }

        /// <summary>
        /// Optional raw SELECT text used in place of the generated one, as the example above shows.
        /// </summary>
        public string RawSelect { get; set; }
    }



}
