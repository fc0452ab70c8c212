/*
 * Fluent builder that edits a DwDynamicPropertyMeta in place; each method changes one setting and
 * returns the same builder so calls can be chained. The constructor throws NotSupportedException
 * for any other property metadata type.
 */
namespace DallaVo.Data;

internal class DwDynamicModelPropertyBuilder : IDwModelPropertyBuilder
{
    private readonly DwDynamicPropertyMeta _property;

    /// <exception cref="NotSupportedException"></exception>
    public DwDynamicModelPropertyBuilder(IPropertyMeta proeprty)
    {
        if (proeprty is not DwDynamicPropertyMeta value)
        {
            throw new NotSupportedException();
        }

        _property = value;
    }

    public IDwModelPropertyBuilder Key()
    {
        _property.IsKey = true;

        return this;
    }

    public IDwModelPropertyBuilder NoKey()
    {
        _property.IsKey = false;

        return this;
    }

    public IDwModelPropertyBuilder Identity()
    {
        _property.IsIdentity = true;

        return this;
    }

    public IDwModelPropertyBuilder NoIdentity()
    {
        _property.IsIdentity = false;

        return this;
    }

    /// <summary>
    /// Only moves between Save and Ignore: true turns Ignore into Save and keeps any other
    /// strategy, while false turns every non-Ignore strategy into Ignore.
    /// </summary>
    public IDwModelPropertyBuilder Updatable(bool updatable)
    {
        if (updatable)
        {
            if (_property.SaveStrategy == SaveStrategy.Ignore)
            {
                _property.SaveStrategy = SaveStrategy.Save;
            }
        }
        else
        {
            if (_property.SaveStrategy != SaveStrategy.Ignore)
            {
                _property.SaveStrategy = SaveStrategy.Ignore;
            }
        }

        return this;
    }

    public IDwModelPropertyBuilder UpdateWhereClause(bool isConidtion)
    {
        _property.IsConcurrencyCheck = isConidtion;

        return this;
    }

    public IDwModelPropertyBuilder MappedColumn(string name)
    {
        _property.MappedColumn = name;

        return this;
    }

    /// <summary>
    /// Required and Limit return the builder without changing the dynamic property.
    /// </summary>
    public IDwModelPropertyBuilder Required(bool isRequired)
    {
        return this;
    }

    public IDwModelPropertyBuilder Limit(int length)
    {
        return this;
    }
}
