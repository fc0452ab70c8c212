namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SQL Server数据库返回结果集
    /// </summary>
    /// <typeparam name="TModel">model类型</typeparam>
    internal class SqlServerAdoDbResultSet<TModel> : AdoDbResultSet<TModel>
    {
        /// <summary>
        /// SqlServerAdoDbResultSet构造函数
        /// </summary>
        /// <param name="dataVisitor">数据访问对象</param>
        /// <param name="typeMapper">类型映射</param>
        /// <param name="trimSpaces">是否除去两边空格</param>
        public SqlServerAdoDbResultSet(SqlServerAdoDbDataVisitor dataVisitor, SqlServerTypeMapper typeMapper, bool trimSpaces)
           : base(dataVisitor, typeMapper, trimSpaces)
        {
        }
    }
}
