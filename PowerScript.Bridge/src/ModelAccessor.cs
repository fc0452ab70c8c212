using System;
using System.Linq;
using System.Reflection;

namespace PowerScript.Bridge;

internal class ModelAccessor
{
    protected readonly Type _type;
    private FieldInfo[] _fields;
    private PropertyInfo[] _properties;

    public ModelAccessor(Type type)
    {
        _type = type;
    }

    protected FieldInfo[] GetFields()
    {
        // Lazy fill without a lock; concurrent callers may both query reflection but get
        // equivalent arrays.
        if (_fields == null)
        {
            _fields = _type.GetFields(BindingFlags.Instance | BindingFlags.Public);
        }
        return _fields;
    }

    protected PropertyInfo[] GetProperties()
    {
        if (_properties == null)
        {
            // Sorting by MetadataToken keeps declaration order, since GetProperties itself
            // guarantees no order. BindingFlags.SetProperty does not filter here, so Includes
            // decides: a getter reads every property, a setter only those it can write.
            _properties = _type.GetProperties(BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public).Where(Includes).OrderBy((PropertyInfo x) => x.MetadataToken).ToArray();
        }
        return _properties;
    }

    protected virtual bool Includes(PropertyInfo property) => true;
}
