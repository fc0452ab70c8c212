/*
 * Holds the positional parameter values for one SQL statement, keyed by zero-based index. FromSql
 * parses the text either as a procedure call or as a plain statement, keeps the rewritten text as
 * ExecutableSql and seeds one entry per parsed parameter in the order the parser enumerates them.
 * SetParm then changes or adds values by index, and Parms returns them sorted by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using RalmeLia.Data;
using DallaVo.Data;

namespace PowerScript.Bridge
{
  internal class DynamicParmSet
  {
    /// <summary>
    /// Indexes need not be contiguous, since SetParm adds an entry for any unknown index.
    /// </summary>
    private readonly Dictionary<int, ParamValue> _paramValues;

    public DynamicParmSet(string sqlText = null)
    {
      _paramValues = new Dictionary<int, ParamValue>();
      ExecutableSql = sqlText;
    }

    public int Count => _paramValues.Count;

    /// <summary>
    /// Sorted on every read, so a value set at index 5 before index 2 still comes out after it.
    /// </summary>
    public ParamValue[] Parms => _paramValues.OrderBy(o => o.Key).Select(o => o.Value).ToArray();

    public static DynamicParmSet FromSql(DataContext context, string sqlText)
    {
      IReadOnlyDictionary<string, IAdoDbParameter> parameters = null;
      if (IsProcedure(sqlText))
      {
        SqlProcedureParser parameterParser = new SqlProcedureParser(context);
        var proc = parameterParser.Parse(sqlText);
        // For a procedure call the executable text becomes just the procedure name.
        sqlText = proc.ProcedureSchema.Name;
        // Keys drop the first character of each parameter name, its prefix, and compare without
        // regard to case; two names that are equal after that make ToDictionary throw.
        parameters = proc.MergedParameters.ToDictionary(x => x.ParameterName.Substring(1), x => x, StringComparer.OrdinalIgnoreCase);
      }
      else
      {
        var parser = new SqlSyntaxParser(new PbSqlGenerateHelper(context.AdoDbSqlProvider.SqlGenerationHelper), context.AdoDbSqlProvider.TypeMapper);
        parser.Parse(sqlText);
        parameters = parser.SqlParameters;
        sqlText = parser.SqlStatement;
      }
      int index = 0;
      var dynamicParmSet = new DynamicParmSet(sqlText);
      foreach (var paramEntry in parameters)
      {
        var param = paramEntry.Value;
        var pSetEntry = new ParamValue(paramEntry.Key, param.Value, param.ClrType, param.Direction);
        dynamicParmSet._paramValues.Add(index, pSetEntry);
        index++;
      }

      return dynamicParmSet;
    }

    public string ExecutableSql { get; }

    public void SetParm(int index, object value)
    {
      // A known index keeps its name, type and direction and only takes the new value.
      if (_paramValues.TryGetValue(index, out var pEntry))
        pEntry.Value = value;
      else
        _paramValues.Add(index, ParamValue.New(null, value));
    }

    public void SetParm<TValue>(int index, TValue value)
    {
      if(_paramValues.TryGetValue(index, out var oldValue))
      {
        if(value == null)
        {
          _paramValues[index] = ParamValue.New(oldValue.Name, value, oldValue.Direction);
        }
        oldValue.Value = value;
      }
      else
      {
        _paramValues.Add(index, ParamValue.New(null, value, ParameterDirection.Input));
      }
    }

    private static bool IsProcedure(string text)
    {
      if (string.IsNullOrWhiteSpace(text))
        return false;

      text = text.TrimStart();
      return text.StartsWith("exec", StringComparison.OrdinalIgnoreCase) || text.StartsWith("execute", StringComparison.OrdinalIgnoreCase);
    }

  }
}
