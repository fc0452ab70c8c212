/*
 * Provides one shared factory, exposed as Current, that builds raw SQL builders as DwSqlRawBuilder
 * and query builders as SqlQueryBuilder with true as its second argument.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class PbSqlBuilderFactory : SqlBuilderFactoryBase
    {
        /// <summary>
        /// Private, so Current is the only instance.
        /// </summary>
        private PbSqlBuilderFactory()
        {
        }

        protected override ISqlBuilder CreateRawBuilder(string name)
        {
            return new DwSqlRawBuilder(name);
        }

        protected override ISqlBuilder CreateQueryBuilder(string name)
        {
            return new SqlQueryBuilder(name, true);
        }

        public static readonly PbSqlBuilderFactory Current = new PbSqlBuilderFactory();
    }

}
