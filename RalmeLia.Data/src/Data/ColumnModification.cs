/*
 * Describes one column of an updatable model for a write: its role flags, its mapped column name,
 * the parameter names for its current and original values, and those values. Flags are fixed at
 * construction, names are created lazily through the supplied delegate and cached, and values are
 * read from the model on each access.
 */
using System;

namespace RalmeLia.Data
{
    internal class ColumnModification
    {
        string _parameterName;
        string _originalParameterName;
        private readonly Func<bool, string> _generateParameterName;

        public ColumnModification(
            IUpdatableModel updatableModel,
            IUpdatableProperty property,
            Func<bool, string> generateParameterName,
            bool isRead,
            bool isWrite,
            bool isKey,
            bool isIdentity,
            bool isCondition,
            bool isConcurrencyToken,
            bool useOriginalValueParameter,
            bool useCurrentValueParameter)
        {
            UpdatableModel = updatableModel;
            Property = property;
            _generateParameterName = generateParameterName;
            // When the model asks for uppercase identifiers the name is upper-cased with the
            // current culture; a null mapped column stays null.
            MappedColumn = updatableModel.UppercaseIdentifier ? property.MappedColumn?.ToUpper() : property.MappedColumn;
            IsRead = isRead;
            IsWrite = isWrite;
            IsKey = isKey;
            IsIdentity = isIdentity;
            IsCondition = isCondition;
            IsConcurrencyToken = isConcurrencyToken;
            UseOriginalValueParameter = useOriginalValueParameter;
            UseCurrentValueParameter = useCurrentValueParameter;
        }

        public virtual string MappedColumn { get; }
        public virtual IUpdatableProperty Property { get; }

        public virtual IUpdatableModel UpdatableModel { get; }
        public virtual bool IsRead { get; }
        public virtual bool IsWrite { get; }
        public virtual bool IsCondition { get; }
        public virtual bool IsConcurrencyToken { get; }
        public virtual bool IsKey { get; }
        public virtual bool IsIdentity { get; }
        public virtual bool UseOriginalValueParameter { get; }
        public virtual bool UseCurrentValueParameter { get; }
        public virtual string ParameterName
        {
            get
            {
                // The delegate gets false for the current-value name and true for the
                // original-value name, at most once each per instance and only on first read, so a
                // name never read never asks the delegate.
                return _parameterName ?? (_parameterName = _generateParameterName.Invoke(false));
            }
        }

        public virtual string OriginalParameterName
        {
            get
            {
                return _originalParameterName ?? (_originalParameterName = _generateParameterName.Invoke(true));
            }
        }

        public virtual object OriginalValue
        {
            get
            {
                // Not cached: each read asks the model again, so later changes to the model are
                // seen.
                return UpdatableModel.GetOriginalValue(Property);
            }
        }

        public virtual object CurrentValue
        {
            get
            {
                return UpdatableModel.GetCurrentValue(Property);
            }
        }
    }
}
