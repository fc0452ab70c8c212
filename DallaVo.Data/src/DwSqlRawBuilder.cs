/*
 * Turns a raw SQL statement into provider-specific text by replacing each parameter placeholder
 * with a name generated by the context's SQL generation helper, and caches the result. ToSqlString
 * rebuilds the cached description only when the statement's version or the context's database type
 * changes, so repeated calls reuse the same text and parameter map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DwSqlRawBuilder : SqlRawBuilder
{
    public DwSqlRawBuilder(string name) : base(name, true)
    {
    }

    public override string ToSqlString(DataContext context)
    {
        // A new statement version or a switch of database type invalidates the cache, because the
        // generated parameter names come from the current provider's helper.
        if (this.Statement.Version != this._version || context.ContextOptions.DatabaseType != this._dbType)
        {
            this._description = CreateSyntaxDescription(this.Statement, context.AdoDbSqlProvider.SqlGenerationHelper);
            if (this._description.Parameters.Count > 0)
            {
                // Names are matched ignoring case; the statement holds each name once, as it
                // adds parameters by name ignoring case.
                this._usedParameters = this.Statement.Parameters
                    .Where(m => this._description.Parameters.ContainsKey(m.Name))
                    .ToDictionary(m => m.Name, m => (ISqlParameter)m, StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                // When the description lists no parameters, every statement parameter is kept
                // rather than none.
                this._usedParameters = this.Statement.Parameters.ToDictionary(m => m.Name, m => (ISqlParameter)m,
                    StringComparer.OrdinalIgnoreCase);
            }

            this._version = this.Statement.Version;
            this._dbType = context.ContextOptions.DatabaseType;
        }

        return this._description.SqlText;
    }

    private SqlSyntaxDescription CreateSyntaxDescription(SqlBuildStatement statement,
        ISqlGenerationHelper helper)
    {
        var usedParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // The statement must be a RawBuildStatement; any other type makes this cast throw.
        var rawStatement = (RawBuildStatement)statement;
        var sqlText = rawStatement.SqlRaw;
        foreach (var parameter in rawStatement.Parameters)
        {
            ((SqlBuilderParameter)parameter).ParameterName = helper.GenerateParameterName(parameter.Name);
            // PlaceholdName is matched literally, and every case-insensitive match is
            // replaced.
            sqlText = Regex.Replace(sqlText, Regex.Escape(parameter.PlaceholdName),
                parameter.ParameterName, RegexOptions.IgnoreCase);
            // If two parameters share a name ignoring case, the generated name of the first one is
            // recorded.
            if (!usedParameters.ContainsKey(parameter.Name))
            {
                usedParameters.Add(parameter.Name, parameter.ParameterName);
            }
        }

        return new SqlSyntaxDescription(sqlText, usedParameters, false);
    }
}
