/*
 * Turns the results of executed update statements into row counts and writes database-generated
 * values back into models. Subclasses call one of the two ConsumeResult overloads after running a
 * statement. The model overload branches on the model state to count inserts, updates and deletes,
 * and copies returned columns into the model for mappings that carry them. The SQL overload reads
 * one affected-row number and files it under insert, delete or update by the statement's leading
 * keyword. The counters only ever grow, so InitCommand must run to zero them; UpdateExecutor
 * copies them into an UpdateResult.
 */
using System.Data;

namespace RalmeLia.Data;

internal abstract class UpdateCommand
{
    protected readonly DataContext _dataContext;
    protected readonly IAdoDbProvider _adoDbProvider;
    protected readonly ITypeMapper _typeMapper;

    public UpdateCommand(DataContext dataContext)
    {
        _dataContext = dataContext;
        _adoDbProvider = dataContext.AdoDbProviderFactory.GetAdoDbProvider();
        // GetDbValue uses this mapper to turn each raw reader value into its mapped value, based
        // on the column's field type.
        _typeMapper = dataContext.AdoDbSqlProvider.TypeMapper;
    }

    public int InsertedCount { get; protected set; }

    public int DeletedCount { get; protected set; }

    public int ModifiedCount { get; protected set; }

    public string BuiltSql { get; protected set; }

    /// <summary>
    /// Clears the three counters and BuiltSql, because every consume path only adds to the
    /// counters.
    /// </summary>
    public virtual void InitCommand()
    {
        this.InsertedCount = 0;
        this.DeletedCount = 0;
        this.ModifiedCount = 0;
        this.BuiltSql = string.Empty;
    }

    protected void ConsumeResult(ModelUpdateInfo modelUpdateInfo,
        ResultSetMapping resultSetMapping, IAdoDbDataVisitor dataVisitor)
    {
        // Only NewModified, Modified and Deleted states are consumed; a model in any other state
        // leaves the counters and the model untouched.
        if (modelUpdateInfo.ModelState == ModelState.NewModified)
        {
            this.InsertAffect(modelUpdateInfo, resultSetMapping, dataVisitor);
        }
        else if (modelUpdateInfo.ModelState == ModelState.Modified || modelUpdateInfo.ModelState == ModelState.Deleted)
        {
            ModifyOrDeleteAffect(modelUpdateInfo, resultSetMapping, dataVisitor);
        }
    }

    protected void ConsumeResult(IUpdatableSql updatableSql,
        ResultSetMapping resultSetMapping, IAdoDbDataVisitor dataVisitor)
    {
        // The count comes from the first column of the first row when the reader has one,
        // otherwise from the first output parameter. With neither, affectedRow stays 0 and nothing
        // is counted.
        var hasData = true;
        if (!dataVisitor.MoveNext())
        {
            hasData = false;
        }

        var affectedRow = 0;
        if (hasData)
        {
            var dataReader = dataVisitor.ReadData();
            affectedRow = Convert.ToInt32(this.GetDbValue(dataReader, 0));
        }
        else
        {
            var outParameters = dataVisitor.GetOutputParameters();
            if (outParameters.Count > 0)
            {
                affectedRow = Convert.ToInt32(outParameters.FirstOrDefault()!.Value);
            }
        }

        if (affectedRow > 0)
        {
            this.UpdateAffectCount(updatableSql, affectedRow);
        }
    }

    private void UpdateAffectCount(IUpdatableSql updatableSql, int count)
    {
        // Leading whitespace is trimmed and the keyword match ignores case, so "  update T set
        // ..." adds to ModifiedCount. Text that starts with any other word is not counted.
        var sqlText = updatableSql.SqlText.TrimStart();
        if (sqlText.StartsWith("Insert", StringComparison.OrdinalIgnoreCase))
        {
            this.InsertedCount += count;
        }
        else if (sqlText.StartsWith("Delete", StringComparison.OrdinalIgnoreCase))
        {
            this.DeletedCount += count;
        }
        else if (sqlText.StartsWith("Update", StringComparison.OrdinalIgnoreCase))
        {
            this.ModifiedCount += count;
        }
    }

    private object GetDbValue(IDataReader dataReader, int index)
    {
        var value = dataReader.GetValue(index);
        var fieldType = dataReader.GetFieldType(index);

        return _typeMapper.FindMapping(fieldType).ChangeDbType(value);
    }

    private void ModifyOrDeleteAffect(ModelUpdateInfo modelUpdateInfo,
        ResultSetMapping resultSetMapping, IAdoDbDataVisitor dataVisitor)
    {
        var selectRow = 0;
        // Only row-count mappings read anything; for any other mapping selectRow stays 0, so this
        // model adds nothing to DeletedCount or ModifiedCount.
        if (resultSetMapping == ResultSetMapping.RowCountAndLastInResultSet ||
            resultSetMapping == ResultSetMapping.RowCountAndNotLastInResultSet)
        {
            var hasData = true;
            if (!dataVisitor.MoveNext())
            {
                hasData = false;
            }

            var dataReader = dataVisitor.ReadData();
            if (hasData)
            {
                selectRow = ValueConvert.Convert<int>(this.GetDbValue(dataReader, 0));
            }
            else if (modelUpdateInfo.OutputParameters?.Count > 0)
            {
                var validationParameter =
                    modelUpdateInfo.OutputParameters.Where(m => m.Value != true).FirstOrDefault();
                // A default KeyValuePair has a null Key, so a null Key here means no entry
                // qualified, and that is reported as a concurrency conflict.
                if (validationParameter.Key != null)
                {
                    selectRow = Convert.ToInt32(GetoutputParameterValue(dataVisitor.GetOutputParameters(),
                        validationParameter.Key.ParameterName));
                }
                else
                {
                    throw new ModelUpdateConcurrencyException("Data changed after selected from database.",
                        modelUpdateInfo);
                }
            }

            // When the mapping is not last in the result set, the next result carries generated
            // column values. They are copied into the model only when at least one row was
            // affected.
            if (resultSetMapping == ResultSetMapping.RowCountAndNotLastInResultSet && dataVisitor.NextResult())
            {
                if (selectRow > 0)
                {
                    this.SetReadValue(modelUpdateInfo, dataVisitor);
                }
            }
        }

        if (modelUpdateInfo.ModelState == ModelState.Deleted)
        {
            this.DeletedCount += selectRow;
        }
        else if (modelUpdateInfo.ModelState == ModelState.Modified)
        {
            this.ModifiedCount += selectRow;
        }
    }

    private void InsertAffect(ModelUpdateInfo modelUpdateInfo,
        ResultSetMapping resultSetMapping, IAdoDbDataVisitor dataVisitor)
    {
        // Each insert counts as exactly one row, whatever count the database reports.
        this.InsertedCount++;

        // Only select mappings return generated values to read back, and SetReadValue throws if
        // none arrive.
        if (resultSetMapping == ResultSetMapping.SelectAndLastInResultSet ||
            resultSetMapping == ResultSetMapping.SelectAndNotLastInResultSet)
        {
            this.SetReadValue(modelUpdateInfo, dataVisitor);
        }
    }

    private object GetoutputParameterValue(IReadOnlyList<IAdoDbParameter> outputParameters, string parameterName)
    {
        // Names match by substring, so a lookup of "p1" finds "@p1". The first match wins, and
        // null is returned when nothing matches.
        var parm = outputParameters.Where(m => m.ParameterName.Contains(parameterName)).FirstOrDefault();
        return parm?.Value;
    }

    private void SetReadValue(ModelUpdateInfo modelUpdateInfo, IAdoDbDataVisitor dataVisitor)
    {
        // Only columns flagged IsRead receive values, in the order they appear in
        // ColumnModifications.
        var modifications = modelUpdateInfo.ColumnModifications.Where(o => o.IsRead).ToList();
        var parameters = dataVisitor.GetOutputParameters();
        var hasData = false;
        // HasRows is checked before MoveNext, so an empty result falls back to output parameters.
        if (dataVisitor.HasRows)
        {
            dataVisitor.MoveNext();
            hasData = true;
        }

        //check insert command wehter needs returning identity value
        if (hasData == false && parameters.Count < 1 && modifications.Count > 0)
        {
            throw new ModelUpdateException("Fail to get identity value from database.", null, modelUpdateInfo);
        }

        var dataReader = dataVisitor.ReadData();

        // Row values go to modifications by position: the first IsRead modification gets column 0,
        // the second column 1, and so on. Output parameters are matched by name instead.
        var index = 0;
        foreach (var modification in modifications)
        {
            object value;
            if (hasData)
            {
                value = GetDbValue(dataReader, index);
                index++;
            }
            else
            {
                value = GetoutputParameterValue(parameters, modification.ParameterName);
            }

            // DBNull from the database becomes null before it reaches the model.
            if (value == DBNull.Value)
            {
                value = null;
            }

            modification.UpdatableModel.SetIdentityValue(modification.Property, value);
        }
    }
}
