/*
 * Builds, once at construction, the extra UPDATE statements a modified model needs for table-blob
 * and ink-picture properties. GetUpdatableSql walks the modified properties of those two kinds and
 * hands each one to a builder method, which adds one UpdatableSqlBuilder to the shared list. Both
 * builder methods bind their WHERE clause through GenerateWhereClauseParameterAndArgument, which
 * turns named model properties into parameters with matching argument values. Ink pictures are
 * written only for the byte arrays that changed, as judged by IsArrayEqual.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
  internal class DwUpdatableModel : UpdatableModel
  {
    private readonly DataContext _context;

    public DwUpdatableModel(DataContext context, IModelMeta modelMeta, ChangeTrackingStrategy changeTrackingStrategy, UpdateWhereStrategy updateWhereStrategy, IStatefulModel statefulModel, bool checkLatestState, bool uppercaseIdentifier)
      : base(modelMeta, changeTrackingStrategy, updateWhereStrategy, statefulModel, checkLatestState, null)
    {
      _context = context;
      UpdatableSql = GetUpdatableSql();
      UppercaseIdentifier = uppercaseIdentifier;
    }

    public IReadOnlyList<IUpdatableSql> UpdatableSql { get; }

    private IReadOnlyList<IUpdatableSql> GetUpdatableSql()
    {
      var updatabelSqls = new List<IUpdatableSql>();

      // Any state other than Modified yields an empty list, so no extra statements are issued.
      if (ModelState != ModelState.Modified)
        return updatabelSqls;

      // A property flagged as both table blob and ink picture takes the table-blob path, because
      // that flag is tested first.
      foreach (var property in ModelMeta.Properties.Where(m => (m as DwPropertyMeta)?.IsDwTableBlob == true || (m as DwPropertyMeta)?.IsInkPicture == true).Cast<DwPropertyMeta>())
      {
        if (IsModified(property))
        {
          if (property.IsDwTableBlob)
          {
            AddUpdatableSqlForTableBlob(property, updatabelSqls);
          }
          else
          {
            AddUpdatableSqlForInkPicture(property, updatabelSqls);
          }
        }
      }

      return updatabelSqls;
    }

    private void AddUpdatableSqlForTableBlob(DwPropertyMeta property, List<IUpdatableSql> updatables)
    {
      var whereClauseParameters = new List<ISqlParameter>();
      var arguments = new List<ParamValue>();
      // The value argument shares the property name with the Set placeholder, and it comes before
      // the key arguments appended next.
      arguments.Add(new ParamValue(property.Name, GetCurrentValue(property), property.DataType, ParameterDirection.Input));

      GenerateWhereClauseParameterAndArgument(whereClauseParameters, arguments, property.Attribute.DwTableBlob.Parameters);

      var builder = new SqlUpdateBuilder();
      builder
        .Update(property.Attribute.DwTableBlob.Table)
        .Set(property.Attribute.DwTableBlob.Column, SqlBuilder.Parameter(property.DataType, property.Name))
        .WhereRaw(property.Attribute.DwTableBlob.KeyClause, whereClauseParameters.ToArray());

      updatables.Add(new UpdatableSqlBuilder(_context, builder, arguments.ToArray()));
    }

    private void AddUpdatableSqlForInkPicture(DwPropertyMeta property, List<IUpdatableSql> updatables)
    {
      var arguments = new List<ParamValue>();
      var builder = new SqlUpdateBuilder();
      var whereClauseParameters = new List<ISqlParameter>();

      // Data is handled before BackImage. Each call adds a Set only if its bytes changed, and the
      // first such call also names the table.
      GenerateUpdateSetClause(builder, property, arguments, false);
      GenerateUpdateSetClause(builder, property, arguments, true);

      // No table means neither image changed, so no statement is added.
      if (builder.HasTable)
      {
        GenerateWhereClauseParameterAndArgument(whereClauseParameters, arguments, property.Attribute.DwInkPicture.Parameters);
        
        builder.WhereRaw(property.Attribute.DwInkPicture.KeyClause, whereClauseParameters.ToArray());

        updatables.Add(new UpdatableSqlBuilder(_context, builder, arguments.ToArray()));
      }
    }

    private void GenerateUpdateSetClause(ISqlUpdateBuilder sqlUpdateBuilder, DwPropertyMeta property, IList<ParamValue> arguments, bool isBackImage)
    {
      byte[] oldData = null;
      byte[] newData = null;

      object value = GetCurrentValue(property);
      // A null or non-InkPicture value leaves the data null, so clearing a picture compares null
      // with the old bytes.
      if (value != null && value is InkPicture inkPicture)
      {
        newData = isBackImage ? inkPicture.BackImage : inkPicture.Data;
      }

      value = GetOriginalValue(property);
      if (value != null && value is InkPicture inkPictureOriginal)
      {
        oldData = isBackImage ? inkPictureOriginal.BackImage : inkPictureOriginal.Data;
      }

      // For example, original Data of 3 bytes and current Data of 4 bytes differ, so the column is
      // set. If both are null they count as equal and nothing is set.
      if (IsArrayEqual(newData, oldData) == false) 
      {
        var inkPictureMeta = ModelMetaManager.GetModelMeta(typeof(InkPicture));

        var inkPicPropertyName = "Data";
        var inkPicColumn = property.Attribute.DwInkPicture.Column;
        if (isBackImage)
        {
          inkPicPropertyName = "BackImage";
          inkPicColumn = property.Attribute.DwInkPicture.BackImageColumn;
        }

        var inkPictureProperty = inkPictureMeta.Properties.FirstOrDefault(m => m.Name.Equals(inkPicPropertyName, System.StringComparison.OrdinalIgnoreCase));
        if (inkPictureProperty != null)
        {
          if (sqlUpdateBuilder.HasTable == false)
          {
            sqlUpdateBuilder.Update(property.Attribute.DwInkPicture.Table);
          }

          // The parameter is named after the matched InkPicture property, so the Data and
          // BackImage sets use different names in one statement.
          arguments.Add(new ParamValue(inkPictureProperty.Name, newData, inkPictureProperty.DataType, ParameterDirection.Input));

          sqlUpdateBuilder.Set(inkPicColumn, SqlBuilder.Parameter(inkPictureProperty.DataType, inkPictureProperty.Name));
        }
      }
    }

    /// <summary>
    /// Reference equality covers the case where both arrays are null. A length mismatch, including
    /// one null array, returns false. Otherwise the bytes are compared in order, so {1,2} and {1,3}
    /// differ at index 1.
    /// </summary>
    private bool IsArrayEqual(byte[] data1, byte[] data2)
    {
      if (data1 == data2)
      {
        return true;
      }
      else if (data1?.Length != data2?.Length)
      {
        return false;
      }
      else
      {
        for (var i = 0; i < data1.Length; i++)
        {
          if (data1[i] != data2[i])
          {
            return false;
          }
        }

        return true;
      }
    }

    private void GenerateWhereClauseParameterAndArgument(IList<ISqlParameter> whereClauseParmaters, IList<ParamValue> arguments, IReadOnlyList<string> tableBlobParameters)
    {
      foreach (var parameter in tableBlobParameters)
      {
        // Names are matched case-insensitively. A name with no matching property adds neither a
        // parameter nor an argument.
        var property = ModelMeta.Properties.FirstOrDefault(m => m.Name.Equals(parameter, System.StringComparison.OrdinalIgnoreCase));
        if (property != null)
        {
          var value = GetCurrentValue(property);
          arguments.Add(new ParamValue(parameter, value, property.DataType, ParameterDirection.Input));
          whereClauseParmaters.Add(SqlBuilder.Parameter(property.DataType, parameter));
        }
      }
    }
  }
}
