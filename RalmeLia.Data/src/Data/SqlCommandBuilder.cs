/*
 * Turns the SQL text of an IUpdatableSql into a command. The text is parsed by SqlSyntaxParser,
 * and its parameters are converted with the supplied values and added. The statement is then
 * appended to SqlBuilder through the provider's update SQL generator. Any output-parameter
 * placeholder is swapped for a generated name and registered as an int output parameter. The
 * one-argument BuildCommand does the whole job itself. The other overload takes a parser from
 * GetSqlParser plus a name generator, and returns the result set mapping to the caller.
 */
using System.Data;
using System.Text;

using Microsoft.Extensions.Logging;

namespace RalmeLia.Data;

/// <summary>
/// SQL命令生成器
/// </summary>
internal class SqlCommandBuilder : CommandBuilder
{
    #region 构造函数

    /// <summary>
    /// Uses a new CommandBuilderContext rather than one supplied by the caller.
    /// </summary>
    public SqlCommandBuilder(DataContext dataContext) : base(dataContext, new CommandBuilderContext())
    {
    }

    /// <summary>
    /// 通过指定的<see cref="CommandBuilderContext"/>构造一个<see cref="SqlCommandBuilder"/>的新实例
    /// </summary>
    /// <param name="dataContext">数据上下文</param>
    /// <param name="builderContext"><see cref="CommandBuilderContext"/></param>
    public SqlCommandBuilder(DataContext dataContext, CommandBuilderContext builderContext) : base(dataContext,
        builderContext)
    {
    }

    #endregion

    #region Public Method

    /// <summary>
    /// 构建SQL命令
    /// </summary>
    /// <param name="updatableSql"></param>
    public void BuildCommand(IUpdatableSql updatableSql)
    {
        Init();

        // Parameters are added before the output name is chosen, so GetOutputParameterName can
        // avoid every name already taken.
        var sqlParser = BuildParameters(updatableSql);

        var resultSetMapping = BuildSql(sqlParser.SqlStatement);

        // Must follow BuildSql, because the placeholder is searched for in the SQL text that
        // BuildSql has just appended to SqlBuilder.
        AddAffectedCountOutputParameter(SqlBuilder);

        AddResultSetMapping(resultSetMapping);
    }

    /// <summary>
    /// 构建SQL命令
    /// </summary>
    /// <param name="updatableSql"></param>
    /// <param name="parser"></param>
    /// <param name="generateParameterName"></param>
    public ResultSetMapping BuildCommand(IUpdatableSql updatableSql, SqlSyntaxParser parser,
        Func<bool, string> generateParameterName)
    {
        //获取SQL参数信息
        var parameters = ParamValue.ConvertParameters(_dataContext.AdoDbSqlProvider.SqlGenerationHelper,
            parser.SqlParameters, updatableSql.Parameters);

        //将SQL参数信息添加到集合中
        AddParameters(parameters);

        //构建SQL
        var resultSetMapping = BuildSql(parser.SqlStatement);

        // The caller's generator also names the output parameter (argument true), instead of the
        // collision search in GetOutputParameterName.
        AddAffectedCountOutputParameter(SqlBuilder, generateParameterName);

        // Unlike the one-argument overload, the mapping is returned instead of being passed to
        // AddResultSetMapping.
        return resultSetMapping;
    }


    /// <summary>
    /// 获取SQL语句分析器
    /// </summary>
    /// <param name="updatableSql">可更新的Sql</param>
    /// <param name="generateParameterName">参数名称生成器</param>
    /// <returns>SQL语法解析器(<see cref="SqlSyntaxParser"/>)</returns>
    public SqlSyntaxParser GetSqlParser(IUpdatableSql updatableSql, Func<bool, string> generateParameterName)
    {
        var sqlParser = new SqlSyntaxParser(_dataContext.AdoDbSqlProvider.SqlGenerationHelper,
            _dataContext.AdoDbSqlProvider.TypeMapper);

        // Parses with the caller's name generator, whereas BuildParameters passes null.
        sqlParser.Parse(updatableSql.SqlText, generateParameterName);

        return sqlParser;
    }

    #endregion

    #region Private Method

    /// <summary>
    /// 构建SQL
    /// </summary>
    /// <param name="rawSql"></param>
    private ResultSetMapping BuildSql(string rawSql)
    {
        //写入SQL
        var resultSetMapping = _dataContext.AdoDbSqlProvider.UpdateSqlGenerator.AppendRawUpdateSql(SqlBuilder, rawSql,
            0);
        return resultSetMapping;
    }

    /// <summary>
    ///  添加受影响行数输出参数
    /// </summary>
    /// <param name="sqlBuilder"></param>
    private void AddAffectedCountOutputParameter(StringBuilder sqlBuilder,
        Func<bool, string> generateParameterName = null)
    {
        // Without a generator, a name is searched for that clashes with no parameter already
        // added.
        var outputParameterName = generateParameterName == null
            ? GetOutputParameterName()
            : generateParameterName(true);

        // If the SQL has no placeholder, nothing is replaced and no output parameter is added,
        // although a name was still produced.
        if (sqlBuilder.ToString().Contains(_dataContext.AdoDbSqlProvider.SqlGenerationHelper.OutputParameterPlacehold))
        {
            sqlBuilder.Replace(_dataContext.AdoDbSqlProvider.SqlGenerationHelper.OutputParameterPlacehold,
                outputParameterName);
            // Added with a null value; as an Output parameter, the provider writes the int result
            // back after execution.
            AddParameter(outputParameterName, null, typeof(int), ParameterDirection.Output);
        }
    }

    /// <summary>
    /// 获取返回的输出参数
    /// </summary>
    private string GetOutputParameterName()
    {
        var parameterName = "";

        var nameGenerator = new ParameterNameGenerator("p");
        var adoDbParameters = GetAdoDbParameters();
        // Starting at true forces at least one call to GenerateNext.
        var exists = true;

        // For example, if the first two candidates already exist among the parameters, the loop
        // ends on the third and returns it.
        while (exists)
        {
            parameterName = nameGenerator.GenerateNext(true);
            exists = adoDbParameters.Any(m => m.ParameterName == parameterName);
        } 

        return parameterName;
    }

    /// <summary>
    /// 构建参数
    /// </summary>
    /// <param name="updatableSql"></param>
    /// <returns>SQL参数集合</returns>
    private SqlSyntaxParser BuildParameters(IUpdatableSql updatableSql)
    {
        //解析SQL
        var sqlParser = new SqlSyntaxParser(_dataContext.AdoDbSqlProvider.SqlGenerationHelper,
            _dataContext.AdoDbSqlProvider.TypeMapper);
        // No name generator is passed here, unlike GetSqlParser.
        sqlParser.Parse(updatableSql.SqlText, null);

        //获取SQL参数信息
        var parameters = ParamValue.ConvertParameters(_dataContext.AdoDbSqlProvider.SqlGenerationHelper,
            sqlParser.SqlParameters,
            updatableSql.Parameters);

        //将SQL参数信息添加到集合中
        AddParameters(parameters);

        // Returned so that BuildCommand can pass its SqlStatement to BuildSql.
        return sqlParser;
    }

    #endregion
}
