/*
 * Holds one SqlServerAdoDbProvider, created in the constructor for the given DataContext, and
 * returns that same instance from every GetAdoDbProvider call on this factory.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Sql Server数据库处理提供程序工厂
    /// </summary>
    internal class SqlServerAdoDbProviderFactory : IAdoDbProviderFactory
    {
        private readonly SqlServerAdoDbProvider _adoDbProvider;

        /// <summary>
        /// SqlServerAdoDbProviderFactory构造函数
        /// </summary>
        /// <param name="dataContext">DataContext对象</param>
        public SqlServerAdoDbProviderFactory(DataContext dataContext)
        {
            _adoDbProvider = new SqlServerAdoDbProvider(dataContext);
        }

        /// <summary>
        /// 获取一个AdoDbProvider对象
        /// </summary>
        /// <returns></returns>
        public IAdoDbProvider GetAdoDbProvider()
        {
            return _adoDbProvider;
        }
    }
}
