/*
 * Property metadata for POCO models that exposes the Dw-specific attribute info as read-only
 * pass-through properties. The overridden hook creates DwPropertyAttributeInfo, and Attribute
 * casts the base value back to that type for the accessors below.
 */
using System.Reflection;

namespace DallaVo.Data;

internal class DwPropertyMeta : PocoPropertyMeta
{
    public DwPropertyMeta(IPocoModelMeta modelMeta, int index, PropertyInfo propertyInfo)
        : base(modelMeta, index, propertyInfo)
    {
    }

    protected override PropertyAttributeInfo CreatePropertyAttributeInfo(int index, PropertyInfo propertyInfo)
    {
        return new DwPropertyAttributeInfo(index, propertyInfo);
    }

    /// <summary>
    /// Yields null when the base attribute info is of another type.
    /// </summary>
    public new DwPropertyAttributeInfo? Attribute => base.Attribute as DwPropertyAttributeInfo;

    public string Validation => Attribute.Validation;

    public string ValidationMsg => Attribute.ValidationMsg;

    public string ComputeExpression => Attribute.ComputeExpression;

    public bool ChildDefined => Attribute.ChildDefined;

    public string ChildDataColumn => Attribute.ChildDataColumn;

    public string ChildDisplayColumn => Attribute.ChildDisplayColumn;

    public Type ChildModelType => Attribute.ChildModelType;

    public bool IsDwCompute => Attribute.IsDwComputeDefined;

    public bool IsReport => Attribute.IsReport;


    public Type ReportType => Attribute.ReportType;


    public string ReportParamValues => Attribute.ReportParamValues;

    public bool AutoRetrieve => Attribute.AutoRetrieve;

    public bool IsDwTableBlob => Attribute.IsDwTableBlob;

    public bool IsInkPicture => Attribute.IsDwInkPicture;


    /// <summary>
    /// Read from the PropertySave attribute on every access; there is no setter here.
    /// </summary>
    public override SaveStrategy SaveStrategy
    {
        get => Attribute.PropertySave.SaveStrategy;
    }

    /// <summary>
    /// A defined Dw column attribute supplies its DwColumn; otherwise the base mapped column is
    /// used. DwColumnName follows the same rule with ColumnName.
    /// </summary>
    public string DwMappedColumn
    {
        get => Attribute.SqlColumnDefined && Attribute.SqlColumn is DwColumnAttribute value ? value.DwColumn : MappedColumn;
    }

    public string DwColumnName 
    {
        get => Attribute.SqlColumnDefined && Attribute.SqlColumn is DwColumnAttribute value ? value.DwColumn : ColumnName;
    }


    /// <summary>
    /// The Dw alias is used only when that Dw column attribute defines an alias; otherwise the base
    /// ColumnAlias is used.
    /// </summary>
    public string DwColumnAlias
    {
        get => Attribute.SqlColumnDefined
            && Attribute.SqlColumn.ColumnAliasDefined
            && Attribute.SqlColumn is DwColumnAttribute value ? value.DwColumnAlias : ColumnAlias;
    }

    /// <summary>
    /// Prefers the Dw table alias, then the plain SQL column's alias, and returns null when no
    /// table alias is defined.
    /// </summary>
    public string DwTableAlias
    {
        get
        {
            if (Attribute.SqlColumnDefined
            && Attribute.SqlColumn.TableAliasDefined
            && Attribute.SqlColumn is DwColumnAttribute value)
            {
                return value.DwTableAlias;
            }
            else if (Attribute.SqlColumnDefined
            && Attribute.SqlColumn.TableAliasDefined)
            {
                return Attribute.SqlColumn.TableAlias;
            }

            return null;
        }
    }
}
