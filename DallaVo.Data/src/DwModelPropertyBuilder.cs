/*
 * Fluent builder that edits the attribute info of a DwPropertyMeta, so later reads of that
 * property's metadata see the changes. Each method sets one value and returns the same builder.
 * The constructor throws NotSupportedException for null or for any other property metadata type.
 */
namespace DallaVo.Data;

internal class DwModelPropertyBuilder : IDwModelPropertyBuilder
{
    private readonly DwPropertyMeta _property;

    /// <exception cref="NotSupportedException"></exception>
    public DwModelPropertyBuilder(IPropertyMeta property)
    {
        if (property is not null
            && property is DwPropertyMeta value)
        {
            _property = value;
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Key and identity flags are written to the attribute info, not to the property metadata
    /// object itself.
    /// </summary>
    public IDwModelPropertyBuilder Key()
    {
        _property.Attribute.IsKey = true;

        return this;
    }

    public IDwModelPropertyBuilder NoKey()
    {
        _property.Attribute.IsKey = false;

        return this;
    }

    public IDwModelPropertyBuilder Identity()
    {
        _property.Attribute.IsIdentity = true;

        return this;
    }

    public IDwModelPropertyBuilder NoIdentity()
    {
        _property.Attribute.IsIdentity = false;

        return this;
    }

    /// <summary>
    /// A missing PropertySave is replaced in both directions: with Save when updatable is true and
    /// with Ignore when false. An existing attribute is replaced only when its strategy is on the
    /// other side; for example, Ignore becomes Save, while any other strategy is kept when
    /// updatable is true.
    /// </summary>
    public IDwModelPropertyBuilder Updatable(bool updatable)
    {
        if (updatable)
        {
            if (_property.Attribute.PropertySave is null || (_property.Attribute.PropertySave is not null
                && _property.Attribute.PropertySave.SaveStrategy == SaveStrategy.Ignore))

            {
                _property.Attribute.PropertySave = new PropertySaveAttribute(SaveStrategy.Save);
            }
        }
        else
        {
            if (_property.Attribute.PropertySave is null || (_property.Attribute.PropertySave is not null 
                && _property.Attribute.PropertySave.SaveStrategy != SaveStrategy.Ignore))
            {
                _property.Attribute.PropertySave = new PropertySaveAttribute(SaveStrategy.Ignore);
            }
        }

        return this;
    }

    public IDwModelPropertyBuilder UpdateWhereClause(bool isConidtion)
    {
        _property.Attribute.IsConcurrencyCheck = isConidtion;

        return this;
    }

    /// <summary>
    /// Renames through the most specific mapping present: a Dw column attribute first, then a plain
    /// column attribute. Otherwise a new DwColumnAttribute is attached.
    /// </summary>
    public IDwModelPropertyBuilder MappedColumn(string name)
    {
        if(_property.Attribute.SqlColumnDefined
            && _property.SqlColumn is DwColumnAttribute sqlColumn)
        {
            sqlColumn.SetColumn(name);
        }
        else if(_property.Attribute.ColumnDefined
            && _property.Attribute.Column is ColumnAttributeInfo bdColumn)
        {
            bdColumn.Name = name;
        }
        else
        {
            _property.Attribute.SqlColumn = new DwColumnAttribute(name);
        }

        return this;
    }

    public IDwModelPropertyBuilder Required(bool isRequired)
    {
        _property.Attribute.IsRequired = isRequired;

        return this;
    }

    /// <summary>
    /// Specifies the maximum length of data that is allowed in a table column
    /// </summary>
    /// <param name="length"></param>
    /// <returns></returns>
    public IDwModelPropertyBuilder Limit(int length)
    {
        // Setting IsLimit alongside Limit marks the length as explicitly given.
        _property.Attribute.IsLimit = true;
        _property.Attribute.Limit = length;

        return this;
    }
}
