/*
 * Each UseSqlServer overload ignores the options instance it is called on and returns a new
 * SqlServerDataContextOptions<TAdoDbContext>, so callers must use the return value. Reassigning
 * the parameter does not change the caller's variable, and settings already on the passed instance
 * are not carried over.
 */
using Microsoft.Extensions.Configuration;
using System;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Sql Server数据库上下文的扩展方法
    /// </summary>
    public static class SqlServerExtensions
    {
        /// <summary>
        /// 使用SqlServer数据库选项
        /// </summary>
        /// <typeparam name="TAdoDbContext">数据库上下文</typeparam>
        /// <param name="contextOptions">数据库上下文选项</param>
        /// <param name="connectionString">连接字符串</param>
        /// <returns></returns>
        public static IDataContextOptions<TAdoDbContext> UseSqlServer<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString)
           where TAdoDbContext : SqlServerDataContext
        {
            // contextOptions may be null here, because it is only overwritten and never read.
            contextOptions = new SqlServerDataContextOptions<TAdoDbContext>(connectionString);
            return contextOptions;
        }

        /// <summary>
        /// 使用SqlServer数据库选项
        /// </summary>
        /// <typeparam name="TAdoDbContext">数据库上下文</typeparam>
        /// <param name="contextOptions">数据库上下文选项</param>
        /// <param name="connectionString">连接字符串</param>
        /// <param name="options">数据库上下文选项</param>
        /// <returns></returns>
        public static IDataContextOptions<TAdoDbContext> UseSqlServer<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString,
            Action<SqlServerDataContextOptions<TAdoDbContext>> options)
           where TAdoDbContext : SqlServerDataContext
        {
            contextOptions = new SqlServerDataContextOptions<TAdoDbContext>(connectionString);
            // A null callback leaves the defaults from the SqlServerDataContextOptions
            // constructor.
            if (options != null)
            {
                // The cast always succeeds because the object was just created as that type.
                options.Invoke((SqlServerDataContextOptions<TAdoDbContext>)contextOptions);
            }
            return contextOptions;
        }

        /// <summary>
        /// 使用SqlServer数据库选项
        /// </summary>
        /// <typeparam name="TAdoDbContext">数据库上下文</typeparam>
        /// <param name="contextOptions">数据库上下文选项</param>
        /// <param name="configuration">Json配置文件</param>
        /// <param name="connectionKey">连接key</param>
        /// <returns></returns>
        public static IDataContextOptions<TAdoDbContext> UseSqlServer<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, IConfiguration configuration, string connectionKey)
            where TAdoDbContext : SqlServerDataContext
        {
            // GetConnectionString reads the key from the ConnectionStrings section and yields null
            // when the key is absent.
            contextOptions = new SqlServerDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey));
            bool? trimSpaces = configuration.GetTrimSpaces(connectionKey);
            // When GetTrimSpaces or GetDelimitIdentifier gives null, the constructor default is
            // kept; for example, DelimitIdentifier stays true.
            if (trimSpaces.HasValue)
                contextOptions.TrimSpaces = trimSpaces.Value;
            bool? isDelimit = configuration.GetDelimitIdentifier(connectionKey);
            if (isDelimit.HasValue)
                contextOptions.DelimitIdentifier = isDelimit.Value;
            return contextOptions;
        }
    }
}
