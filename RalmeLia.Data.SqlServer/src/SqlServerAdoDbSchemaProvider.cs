/*
 * Supplies SQL Server versions of the five schema helpers the base provider asks for, each built
 * on the same _dataContext. Every call to one of these factory methods constructs a new instance.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SqlServer结构提供程序
    /// </summary>
    internal class SqlServerAdoDbSchemaProvider : AdoDbSchemaProvider
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context">数据库处理上下文</param>
        public SqlServerAdoDbSchemaProvider(DataContext context)
            : base(context)
        {

        }

        /// <summary>
        /// 创建函数列信息提供程序
        /// </summary>
        /// <returns></returns>
        protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider()
        {
            // The SQL Server column providers only pass the context on to their bases.
            return new SqlServerFunctionColumnSchemaProvider(_dataContext);
        }

        /// <summary>
        /// 创建函数参数信息提供程序
        /// </summary>
        /// <returns></returns>
        protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider()
        {
            // Function parameters are read from objects of type FN or TF, and the first row's type
            // sets a table return kind.
            return new SqlServerFunctionParameterSchemaProvider(_dataContext);
        }

        /// <summary>
        /// 创建存储过程列信息提供程序
        /// </summary>
        /// <returns></returns>
        protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider()
        {
            return new SqlServerProcedureColumnSchemaProvider(_dataContext);
        }

        /// <summary>
        /// 创建存储过程参数信息提供程序
        /// </summary>
        /// <returns></returns>
        protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider()
        {
            // Procedure parameters are read from objects of type P and get no return kind.
            return new SqlServerProcedureParameterSchemaProvider(_dataContext);
        }

        /// <summary>
        /// 创建SQL返回结果列信息提供程序
        /// </summary>
        /// <returns></returns>
        protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider()
        {
            return new SqlServerSqlColumnSchemaProvider(_dataContext);
        }
    }
}
