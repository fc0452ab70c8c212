/*
 * Exposes a stored procedure's result as a forward cursor: the returned data rows come first,
 * followed by one extra row holding the return value and any output or input-output parameters.
 * ProcedureResultSet keeps a row index and a flag that tells whether that extra row is current. It
 * routes each value and type lookup either to the current data model or to a
 * ProcedureReturnAndOutput. The SQL code drives navigation: 0 means a row is current, and once the
 * code is nonzero, Next, Prior, First and Last return at once. SqlProcedureParser recognises a
 * call in SQL text, trying the procedure grammar first and the function grammar second.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RalmeLia.Data;

namespace PowerScript.Bridge;

internal class ProcedureResultSet : DbResultSet
{
    private readonly IReadOnlyList<DynamicModel> _models;
    private readonly ProcedureReturnAndOutput _returnAndOutput;
    /// <summary>
    /// Starts at -1 so that the first Next lands on row 0.
    /// </summary>
    private int _currentRow;
    private bool _fetchReturnAndOutput;
    private bool _useReturnAndOutputCount;
    /// <summary>
    /// Taken from the first model's property count, and 0 when there are no rows. Next swaps in the
    /// parameter count once the extra row is reached.
    /// </summary>
    private short _columnCount;

    internal ProcedureResultSet(IReadOnlyList<DynamicModel> models, int sqlCode, object[] paramValues) : base(sqlCode)
    {
        _currentRow = -1;
        _models = models ?? new List<DynamicModel>();
        _returnAndOutput = new ProcedureReturnAndOutput(paramValues);
        if (_models.Count > 0)
        {
            _columnCount = (short)_models[0].PropertyCount;
        }
    }

    public override short ColumnCount => _columnCount;

    public override int RowCount => _models.Count;

    /// <summary>
    /// While the extra row is current, its own code is reported instead of the cursor's: 0 on its
    /// first fetch and -1 on any later fetch.
    /// </summary>
    public override int SqlCode => _fetchReturnAndOutput ? _returnAndOutput.SqlCode : _sqlCode;

    /// <summary>
    /// With N rows, Next() steps through rows 0..N-1 with code 0; the return/output row, if any, is
    /// reached by the step after row N-1, otherwise code 100 ends the fetch.
    /// </summary>
    public override void Next()
    {
        if (_sqlCode != 0)
            return;

        _currentRow++;

        // Cleared on every step, so values come from the data rows unless this step reaches the
        // extra row.
        _fetchReturnAndOutput = false;

        if (RowCount is 0 && _currentRow == RowCount)
        {
            if (_returnAndOutput.HasReturnOrOutput)
            {
                _returnAndOutput.Next();
                _fetchReturnAndOutput = true;
            }
            else
            {
                _sqlCode = 100;
            }
        }
        else if (_currentRow > RowCount)
        {
            _sqlCode = 100;
        }
        else if (_currentRow == RowCount)
        {
            // Stepping onto index N fetches the return/output row if any; otherwise 100 stops
            // later Next() calls through the early return above.
            if (_returnAndOutput.HasReturnOrOutput)
            {
                _returnAndOutput.Next();
                _fetchReturnAndOutput = true;
            }
            else
            {
                _sqlCode = 100;
            }
        }
        else
        {
            _sqlCode = 0;
        }

        // The switch happens only once, so ColumnCount keeps reporting the parameter count after
        // the cursor moves on.
        if (_fetchReturnAndOutput && !_useReturnAndOutputCount)
        {
            _useReturnAndOutputCount = true;
            _columnCount = _returnAndOutput.ColumnCount;
        }
    }

    public override void Prior()
    {
        if (_sqlCode != 0)
            return;

        _currentRow--;
        if (RowCount is 0)
        {
            _sqlCode = 100;
            return;
        }

        // Moving before row 0 sets -1, which stops later navigation just as 100 does.
        if (_currentRow < 0)
        {
            _sqlCode = -1;
            return;
        }

        _sqlCode = 0;
    }

    public override void First()
    {
        if (_sqlCode != 0)
            return;

        // First and Last only move the index; they leave the code and the extra-row flag
        // untouched.
        _currentRow = 0;
    }

    public override void Last()
    {
        if (_sqlCode != 0)
            return;

        _currentRow = RowCount - 1;
    }

    public override object GetValue(int columnIndex)
    {
        // Reads return null, or default for typed reads, when no row is current, for example after
        // the end or after Close.
        if (HasMore())
        {
            return _fetchReturnAndOutput ? _returnAndOutput.GetValue(columnIndex) : _models[_currentRow].GetValue(columnIndex);
        }

        return null;
    }

    public override object GetValue(string columnName)
    {
        if (HasMore())
        {
            return _fetchReturnAndOutput ? _returnAndOutput.GetValue(columnName) : _models[_currentRow].GetValue(columnName);
        }

        return null;
    }

    public override T GetValue<T>(int columnIndex)
    {
        if (HasMore())
        {
            return _fetchReturnAndOutput ? _returnAndOutput.GetValue<T>(columnIndex) : _models[_currentRow].GetValue<T>(columnIndex);
        }

        return default;
    }

    public override T GetValue<T>(string columnName)
    {
        if (HasMore())
        {
            return _fetchReturnAndOutput ? _returnAndOutput.GetValue<T>(columnName) : _models[_currentRow].GetValue<T>(columnName);
        }

        return default;
    }

    /// <summary>
    /// Type lookups read the return/output row while it is current, otherwise the current data
    /// row.
    /// </summary>
    public override Type GetDataType(int columnIndex)
    {
        // Unlike GetValue, type lookups do not check HasMore, so they index the data row at the
        // current position directly.
        return _fetchReturnAndOutput ? _returnAndOutput.GetDataType(columnIndex) : _models[_currentRow].Properties[columnIndex].DataType;
    }

    public override Type GetDataType(string columnName)
    {
        if (_fetchReturnAndOutput)
            return _returnAndOutput.GetDataType(columnName);
        // Column names match case-insensitively and the first match wins; an unknown name throws.
        var propertyInfo = _models[_currentRow].Properties.Where((o) => o.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        if (propertyInfo is null)
        {
            throw new InvalidOperationException("Invalid column name: " + columnName);
        }
        return propertyInfo.DataType;
    }

    private bool HasMore()
    {
        // For data rows, this reads the cursor's own code; while the parameter row is current, it
        // reads that row's code.
        return (!_fetchReturnAndOutput && SqlCode is 0) || (_fetchReturnAndOutput && _returnAndOutput.SqlCode is 0);
    }

    public override void Close()
    {
        _fetchReturnAndOutput = false;
        // Setting 100 makes later navigation return early and makes reads yield null.
        _sqlCode = 100;
    }
}

internal class ProcedureReturnAndOutput : DbResultSet
{
    /// <summary>
    /// Lets the single parameter row be fetched only once.
    /// </summary>
    private bool _fetched;
    private readonly IReadOnlyList<ParamValue> _paramValues;

    internal ProcedureReturnAndOutput(IReadOnlyList<object> paramValues) : base(0)
    {
        // A null list gives no parameters, so HasReturnOrOutput is false.
        _paramValues = paramValues is not null ? ParseParamValues(paramValues) : new List<ParamValue>();
    }

    private IReadOnlyList<ParamValue> ParseParamValues(IReadOnlyList<object> paramValues)
    {
        // Keeps only ParamValue entries. The return value moves to column 0, and output and
        // input-output parameters follow in their given order; input parameters and other objects
        // are dropped. For example, [in a, out b, return r] becomes [r, b].
        List<ParamValue> parseParamValues = new();
        foreach (object paramValue in paramValues)
        {
            if (paramValue is ParamValue param)
            {
                if (param.Direction is ParameterDirection.ReturnValue)
                {
                    parseParamValues.Insert(0, param);
                }
                else if (param.Direction is ParameterDirection.Output || param.Direction is ParameterDirection.InputOutput)
                {
                    parseParamValues.Add(param);
                }
            }
        }

        return parseParamValues;
    }

    public override int RowCount => _paramValues.Count > 0 ? 1 : 0;

    public override short ColumnCount => (short)_paramValues.Count;

    public bool HasReturnOrOutput => RowCount > 0;

    public override void Next()
    {
        // The first call on a non-empty list sets 0. Any later call, or any call with no
        // parameters, sets -1.
        _sqlCode = (!_fetched && RowCount > 0) ? 0 : -1;
        _fetched = true;
    }

    public override void First()
    {
        // Only forward reading is supported for the parameter row.
        throw new NotSupportedException();
    }

    public override void Last()
    {
        throw new NotSupportedException();
    }

    public override void Prior()
    {
        throw new NotSupportedException();
    }

    public override object GetValue(int columnIndex)
    {
        return _paramValues[columnIndex].Value;
    }

    public override object GetValue(string columnName)
    {
        // Parameter names match case-insensitively and the first match wins; an unknown name
        // throws.
        var paramValue = _paramValues.Where<ParamValue>((o) => o.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        if (paramValue is null)
        {
            throw new InvalidOperationException("Invalid parameter name: " + columnName);
        }
        return paramValue.Value;
    }

    public override T GetValue<T>(int columnIndex)
    {
        // A plain unboxing cast with no conversion, so reading a boxed int as long throws
        // InvalidCastException.
        return (T)GetValue(columnIndex);
    }

    public override T GetValue<T>(string columnName)
    {
        return (T)GetValue(columnName);
    }

    public override Type GetDataType(int columnIndex)
    {
        return _paramValues[columnIndex].DataType;
    }

    public override Type GetDataType(string columnName)
    {
        var paramValue = _paramValues.Where<ParamValue>((o) => o.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        if (paramValue is null)
        {
            throw new InvalidOperationException("Invalid parameter name: " + columnName);
        }
        return paramValue.DataType;
    }
}

internal class SqlProcedureParser
{
    private readonly DataContext _context;

    public SqlProcedureParser(DataContext context)
    {
        _context = context;
    }

    public ProcedureInfo Parse(string sqlText)
    {
        // Wraps the provider's helper so that ? counts as a parameter placeholder during parsing.
        var sqlGenerationHelper = new PbSqlGenerateHelper(_context.AdoDbSqlProvider.SqlGenerationHelper);
        // The function grammar is tried only when the procedure grammar fails, and both receive an
        // empty argument array. Parse returns null when neither matches.
        if (_context.PbProcedureSyntaxParser.TryParse(sqlText, false, sqlGenerationHelper, Array.Empty<object>(), out var procedureInfo) ||
            _context.PbFunctionSyntaxParser.TryParse(sqlText, false, sqlGenerationHelper, Array.Empty<object>(), out procedureInfo))
        {
            return procedureInfo;
        }

        return null;
    }
}
