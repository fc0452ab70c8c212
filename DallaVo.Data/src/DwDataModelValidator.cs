/*
 * Validates models in two ways. One is per-column rule expressions from the data window metadata,
 * stored as delegates keyed by column name, ignoring case. The other is data-annotation rules. The
 * rule dictionaries start empty, so InitValidationFromDwMeta or UpdateValidate must run before any
 * rule check can fail. The combined IsValid runs the rule check, then the annotation check, and
 * merges both error lists.
 */
using System.ComponentModel.DataAnnotations;
using RalmeLia.Data;

namespace DallaVo.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class DwDataModelValidator<TModel> : IModelValidator<TModel>
    {
        /// <summary>
        /// Both maps are keyed by column name; a column has a message delegate only when its
        /// message expression is not blank.
        /// </summary>
        private readonly IDictionary<string, Func<object, IDwRow, bool>>   _validators;
        private readonly IDictionary<string, Func<object, IDwRow, string>> _validMsgs;
        private readonly IDwMeta _dwMeta;

        public DwDataModelValidator(IDwMeta dwMeta)
        {
            _dwMeta     = dwMeta;
            _validators = new Dictionary<string, Func<object, IDwRow, bool>>(StringComparer.OrdinalIgnoreCase);
            _validMsgs  = new Dictionary<string, Func<object, IDwRow, string>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Required and length-limit flags from the model metadata become RequiredAttribute and
        /// StringLengthAttribute lists. Properties with no such flag are left out.
        /// </summary>
        public bool IsValid(TModel model, out List<ValidationResult> validationResults)
        {
            ValidationContext validationContext = null;
            if (_dwMeta is DwMeta dwMeta && dwMeta.ModelMeta != null)
            {
                var validateProperties = new Dictionary<object, object>();
                foreach (var propertyMeta in dwMeta.ModelMeta.Properties)
                {
                    var validationAttributes = new List<ValidationAttribute>();
                    if (propertyMeta is IPocoProperty property)
                    {
                        if (property.Attribute.IsRequired)
                            validationAttributes.Add(new RequiredAttribute());
                        if (property.Attribute.IsLimit)
                            validationAttributes.Add(new StringLengthAttribute(property.Attribute.Limit));
                        if (validationAttributes.Count > 0)
                            validateProperties.Add(property.Name, validationAttributes);
                    }
                }
                // The per-property attribute lists travel as the context's Items dictionary, keyed
                // by property name. Without DwMeta model metadata, the context carries no items.
                validationContext = new ValidationContext(model, validateProperties);
            }
            else
            {
                validationContext = new ValidationContext(model);
            }

            validationResults = new List<ValidationResult>();
            return System.ComponentModel.DataAnnotations.Validator.TryValidateObject(model, validationContext, validationResults, true);
        }

        /// <summary>
        /// Valid only when neither check adds a result. If the row is not found, the rule check
        /// returns false but adds nothing, so the outcome then rests on the annotation check alone.
        /// </summary>
        public bool IsValid(IDataStoreBase dataSource, TModel model, out List<ValidationResult> validationResults)
        {
            validationResults = new List<ValidationResult>();

            if (!IsValidFromDataWindowRule(dataSource, model, out var results))
                validationResults.AddRange(results);

            if (!IsValid(model, out results))
                validationResults.AddRange(results);

            return validationResults.Count == 0;
        }

        /// <summary>
        /// Registers the column's rule, replacing any earlier delegate under the same name, and
        /// returns true. A blank rule expression registers nothing and returns false.
        /// </summary>
        public bool UpdateValidate(IDwColumn dwColumn)
        {
            if (dwColumn != null & !string.IsNullOrWhiteSpace(dwColumn.Validation.Expression))
            {
                var valid   = dwColumn.Validation as Expressionable<string>;
                // The delegate's object result is cast to bool, so the expression must evaluate to
                // a bool.
                _validators[dwColumn.Name] = (ds, row) =>
                {
                    return (bool)valid.Delegate.Invoke(ds, row, valid);
                };

                if (!string.IsNullOrWhiteSpace(dwColumn.ValidationMsg.Expression))
                {
                    var validMsg = dwColumn.ValidationMsg as Expressionable<string>;
                    _validMsgs[dwColumn.Name] = (m, row) =>
                    {
                        return (string)validMsg.Delegate.Invoke(m, row, validMsg);
                    };
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The data source must be a DataStoreBase, because the row and its id are found through
        /// its source. Every registered rule is checked, so one row can collect several failures.
        /// </summary>
        private bool IsValidFromDataWindowRule(IDataStoreBase dataSource, TModel model, out List<ValidationResult> validationResults)
        {
            validationResults = new List<ValidationResult>();
            var row      = ((DataStoreBase)dataSource)._source.GetDwRow(model, out var rowId, out _);
            if (row != null)
            {
                var format = "Row {0} column {1} data validation failed.";
                foreach (var validator in _validators)
                {
                    if (!validator.Value(dataSource, row))
                    {
                        // Default text, for example rowId 3 and column qty gives "Row 3 column qty
                        // data validation failed." A registered message delegate replaces it.
                        var message = string.Format(format, rowId, validator.Key);
                        if (_validMsgs.TryGetValue(validator.Key, out var validMsg))
                        {
                            message = validMsg(dataSource, row);
                        }
                        validationResults.Add(new ValidationResult(message));
                    }
                }
                return validationResults.Count == 0;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds both maps from scratch. Columns with an empty rule expression are skipped here,
        /// and whitespace-only ones are then rejected by UpdateValidate.
        /// </summary>
        public void InitValidationFromDwMeta()
        {
            _validators.Clear();
            _validMsgs.Clear();

            foreach (var dwColumn in _dwMeta.DataWindow.Table.Columns.Where(m => !string.IsNullOrEmpty(m.Validation.Expression)))
            {
                UpdateValidate(dwColumn);
            }
        }
    }
}
