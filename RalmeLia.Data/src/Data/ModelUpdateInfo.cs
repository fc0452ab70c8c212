using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RalmeLia.Data;

/// <summary>
/// What one model's save writes: the target table and, per column, whether it is written, read
/// back, or part of the WHERE, with the names of the parameters that carry its values.
/// </summary>
public class ModelUpdateInfo
{
    private readonly Func<bool, string> _generateParameterName;
    private Dictionary<IAdoDbParameter, bool> _outputParameters;

    internal ModelUpdateInfo(string table, string schema, UpdatableModel model, Func<bool, string> generateParameterName,
        bool disableBind)
    {
        Table = table;
        Schema = schema;
        ModelState = model.ModelState;
        DisableBind = disableBind;
        _generateParameterName = generateParameterName;
        ColumnModifications = CreateColumnModifications(model);
        HasWrite = ColumnModifications.Any(m => m.IsWrite);
    }

    public string Table { get; }

    public string Schema { get; }

    public ModelState ModelState { get; }

    /// <summary>
    /// The context asked for values written into the SQL text rather than bound.
    /// </summary>
    public bool DisableBind { get; }

    public bool HasWrite { get; }

    internal IReadOnlyList<ColumnModification> ColumnModifications { get; }

    /// <summary>
    /// Output parameters of the statement, null until BuildOutputParameters. The flag is true for a
    /// column read back through the parameter, false for the affected-row count.
    /// </summary>
    internal IReadOnlyDictionary<IAdoDbParameter, bool> OutputParameters => _outputParameters;

    /// <summary>
    /// Makes the output parameters once: one per read-back column, under the column's parameter
    /// name, and for an update or delete one more for the affected-row count.
    /// </summary>
    internal void BuildOutputParameters()
    {
        if (_outputParameters != null)
        {
            return;
        }

        _outputParameters = new Dictionary<IAdoDbParameter, bool>();
        foreach (var m in ColumnModifications.Where(m => m.IsRead))
        {
            var parameter = new AdoDbParameter(m.ParameterName, null, m.Property.DataType, ParameterDirection.Output)
            {
                ValueConverter = m.Property.ValueConverter
            };
            _outputParameters.Add(parameter, true);
        }

        if (ModelState != ModelState.NewModified)
        {
            _outputParameters.Add(new AdoDbParameter(_generateParameterName(false), null, typeof(int), ParameterDirection.Output), false);
        }
    }

    /// <summary>
    /// Insert: the columns saved on create are written (only the modified ones when changes are
    /// tracked); identity, timestamp and read-after-save columns are read back; keys locate the
    /// new row by their current values.
    /// Update: the modified columns saved on update are written; timestamp and read-after-save
    /// columns are read back.
    /// Update and delete: the WHERE holds the keys, plus the concurrency-check columns or the
    /// modified columns as the model's where strategy asks, compared with their original values.
    /// </summary>
    private IReadOnlyList<ColumnModification> CreateColumnModifications(UpdatableModel model)
    {
        var result = new List<ColumnModification>();
        var tracked = model.ChangeTrackingStrategy != ChangeTrackingStrategy.NotTrack;

        foreach (var property in model.ModelMeta.UpdatableProperties)
        {
            var generated = property.IsIdentity || property.IsTimestamp;
            var isConcurrencyToken = property.IsConcurrencyCheck || property.IsTimestamp;
            var modified = !tracked || model.IsModified(property);
            bool isWrite = false, isRead = false, isCondition = false;

            switch (ModelState)
            {
                case ModelState.NewModified:
                    isWrite = !generated && modified &&
                              (property.SaveStrategy == SaveStrategy.Save || property.SaveStrategy == SaveStrategy.SaveOnCreate);
                    isRead = generated || property.SaveStrategy == SaveStrategy.ReadAfterSave;
                    break;
                case ModelState.Modified:
                    isWrite = !generated && modified &&
                              (property.SaveStrategy == SaveStrategy.Save || property.SaveStrategy == SaveStrategy.SaveOnUpdate);
                    isRead = property.IsTimestamp || property.SaveStrategy == SaveStrategy.ReadAfterSave;
                    isCondition = IsCondition(model.UpdateWhereStrategy, property, isConcurrencyToken, modified && isWrite);
                    break;
                case ModelState.Deleted:
                    isCondition = IsCondition(model.UpdateWhereStrategy, property, isConcurrencyToken, tracked && model.IsModified(property));
                    break;
            }

            if (!isWrite && !isRead && !isCondition && !property.IsKey)
            {
                continue;
            }

            var useCurrentValueParameter = isWrite || (ModelState == ModelState.NewModified && property.IsKey && !isRead);
            var useOriginalValueParameter = isCondition;

            result.Add(new ColumnModification(model, property, _generateParameterName, isRead, isWrite, property.IsKey,
                property.IsIdentity, isCondition, isConcurrencyToken, useOriginalValueParameter, useCurrentValueParameter));
        }

        return result;
    }

    private static bool IsCondition(UpdateWhereStrategy strategy, IUpdatableProperty property, bool isConcurrencyToken, bool modified)
    {
        if (property.IsKey)
        {
            return true;
        }

        if (property.IsNotInWhere)
        {
            return false;
        }

        return strategy switch
        {
            UpdateWhereStrategy.KeyAndConcurrencyCheckColumns => isConcurrencyToken,
            UpdateWhereStrategy.KeyAndModifiedColumns => modified,
            _ => false
        };
    }
}
