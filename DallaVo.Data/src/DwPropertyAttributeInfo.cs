/*
 * Per-property metadata for DataWindow models on top of PropertyAttributeInfo. TryParseAttribute
 * maps each attribute on the property to flags and values: column validation, compute expressions,
 * child and report links, key, identity and concurrency markers, and table-blob or ink-picture
 * storage. It returns true only for child and report attributes; every other attribute, recognised
 * or not, returns false. The `new` members re-expose base values with public or internal setters
 * so other code can adjust them after parsing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using RalmeLia.Data;

namespace DallaVo.Data
{
    public class DwPropertyAttributeInfo : PropertyAttributeInfo
    {
        /// <summary>
        /// Override for PropertySave; while it is null the base value is returned.
        /// </summary>
        private IPropertySave _propertySave;

        public DwPropertyAttributeInfo(DynamicModeColumnAttributeInfo attributeInfo) : base(attributeInfo)
        {
        }

        public DwPropertyAttributeInfo(int index, PropertyInfo propertyInfo) : base(index, propertyInfo)
        {
        }

        protected override bool TryParseAttribute(Attribute attribute)
        {
            // Only the validation text is taken here; column names come from the base class.
            if (attribute is DwColumnAttribute dwColumn)
            {
                Validation = dwColumn.Validation;
                ValidationMsg = dwColumn.ValidationMsg;
            }
            else if (attribute is DwComputeAttribute computeExpression)
            {
                // A computed property is also flagged not mapped, so it is not read as a table
                // column.
                ComputeExpression = computeExpression.Expression;
                IsDwComputeDefined = true;
                IsNotMapped = true;
            }
            else if (attribute is DwChildAttribute childAttribute)
            {
                // Child and report attributes return true; every other branch falls through to
                // false.
                ChildDataColumn = childAttribute.DataColumn;
                ChildDisplayColumn = childAttribute.DisplayColumn;
                ChildModelType = childAttribute.ModelType;
                ChildDefined = true;
                AutoRetrieve = childAttribute.AutoRetrieve;
                return true;
            }
            else if (attribute is DwReportAttribute dwReport)
            {
                // Report properties are not mapped to a column either.
                IsNotMapped = true;
                IsReport = true;
                ReportType = dwReport.ModelType;
                ReportParamValues = dwReport.ParamValues;
                return true;
            }
            else if (attribute is KeyAttribute)
            {
                IsKey = true;
            }
            else if (attribute is IdentityAttribute)
            {
                IsIdentity = true;
            }
            else if (attribute is ConcurrencyCheckAttribute)
            {
                IsConcurrencyCheck = true;
            }
            else if (attribute is DwInkPictureAttribute dwInkPicture)
            {
                IsDwInkPicture = true;
                // The attribute itself is kept so its Table, Column, KeyClause and parsed
                // Parameters stay available.
                DwInkPicture = dwInkPicture;
            }
            else if (attribute is DwTableBlobAttribute dwTableBlob)
            {
                IsDwTableBlob = true;
                // Same pattern as the ink picture: the whole attribute is kept for its table, key
                // clause and file type.
                DwTableBlob = dwTableBlob;
            }

            return false;
        }

        public string Validation { get; private set; }
        
        public string ValidationMsg { get; private set; }
        
        public string ComputeExpression { get; private set; }
        
        public bool ChildDefined { get; private set; }
        
        public string ChildDataColumn { get; private set; }
        
        public string ChildDisplayColumn { get; private set; }
        
        public Type ChildModelType { get; private set; }

        public bool IsDwComputeDefined { get; private set; }
        
        public bool IsReport { get; private set; }
        
        public Type ReportType { get; private set; }
        
        public string ReportParamValues { get; private set; }
        
        public bool AutoRetrieve { get; private set; }
        
        public bool IsDwTableBlob { get; private set; }

        public bool IsDwInkPicture { get; private set; }

        public DwTableBlobAttribute DwTableBlob { get; private set; }
        
        public DwInkPictureAttribute DwInkPicture { get; private set; }
        
        public new bool IsKey
        {
            get => base.IsKey;
            set => base.IsKey = value;
        }

        public new bool IsIdentity
        {
            get => base.IsIdentity;
            set => base.IsIdentity = value;
        }

        public new bool IsConcurrencyCheck
        {
            get => base.IsConcurrencyCheck;
            set => base.IsConcurrencyCheck = value;
        }

        public new IPropertySave PropertySave
        {
            // Example: with no value assigned, the base PropertySave is returned; after an
            // assignment, the assigned value wins until it is set back to null.
            get => _propertySave ?? base.PropertySave;
            set => _propertySave = value;
        }

        public new ISqlColumn SqlColumn
        {
            get => base.SqlColumn;
            internal set
            {
                // SqlColumnDefined becomes true on any assignment, null included.
                SqlColumnDefined = true;
                base.SqlColumn = value;
            }
        }
        
        public new bool IsRequired
        {
            get => base.IsRequired;
            set => base.IsRequired = value;
        }

        public new bool IsLimit
        {
            get => base.IsLimit;
            set => base.IsLimit = value;
        }

        public new int Limit
        {
            get => base.Limit;
            set => base.Limit = value;
        }
    }
}
