namespace RalmeLia.Data
{
    /// <summary>
    /// 数据源列元数据
    /// </summary>
    internal class MetaColumn
    {
        /// <summary>
        /// 初始化MetaColumn类的新实例
        /// </summary>
        public MetaColumn()
        {
        }

        /// <summary>
        /// 获取或设置列名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置列序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 获取或设置数据类型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 获取或设置是否允许为空
        /// </summary>
        public bool Nullable { get; set; }
    }
}
