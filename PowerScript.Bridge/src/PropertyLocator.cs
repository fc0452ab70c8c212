/*
 * Resolves a dotted access key, such as DataWindow.Table.Select or #2.Coltype, against a
 * DataStore, its meta or a nested object, and returns an accessor for the value it names. Locate
 * first checks a table of corrected paths and three handler tables: one for column properties
 * written as ?.name, one for values with no backing member, and one for values served by a
 * DataStore method. A key that no handler claims is rewritten by its correction and walked by
 * LocateWorker, which resolves one level per call, looking up dwo elements by name or position and
 * then public properties by reflection.
 */
using DallaVo.Data;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace PowerScript.Bridge
{
  internal partial class PropertyLocator
  {
    /// <summary>
    /// Some properties not in the Metadata object.
    /// </summary>
    private readonly IDictionary<string, string> _corrections;
    /// <summary>
    /// Column and compute property handlers, keyed by '?.' plus the key's path below its first
    /// level, so emp_id.Key and #2.Key both find ?.Key.
    /// </summary>
    private readonly IDictionary<string, AccessorGetDelegate> _delegates;
    private readonly IDictionary<string, AccessorGetDelegate> _noMappedProperties;
    private readonly IDictionary<string, KeyValuePair<string, DsAccessorDeletgate>> _dsMethodDelegates;

    private const string DWNESTED = "DataWindow.Nested";
    private const string DWDATA = "DataWindow.Data";
    private const string DWSELECT = "DataWindow.Table.Select";

    private PropertyLocator()
    {
      // All tables match keys without regard to case. A correction replaces a whole key path
      // before the reflection walk; for example, DataWindow.Table.Sort becomes
      // DataWindow.Table.Sort.Expression.
      _corrections = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      _corrections.Add("DataWindow.Column.Count", "DataWindow.Table.Columns.Count");
      _corrections.Add("DataWindow.Table.Select.Attribute", "DataWindow.Table.SelectAttribute");
      _corrections.Add("DataWindow.Table.SQLSelect", "DataWindow.Table.SelectAttribute");
      _corrections.Add("DataWindow.Table.Filter", "DataWindow.Table.Filter.Expression");
      _corrections.Add("DataWindow.Table.Sort", "DataWindow.Table.Sort.Expression");
      // DataWindow.Table.Select has both a correction and a method entry: Modify is rewritten to
      // DataWindow.Table.SelectAttribute, while Describe reaches the GetSqlSelect handler.
      _corrections.Add(DWSELECT, "DataWindow.Table.SelectAttribute");
      _delegates = new ConcurrentDictionary<string, AccessorGetDelegate>(StringComparer.OrdinalIgnoreCase);

      _delegates.Add("?.dbName", GetProperty);
      _delegates.Add("?.Coltype", GetColType);
      _delegates.Add("?.Key", GetProperty);
      _delegates.Add("?.Initial", GetProperty);
      _delegates.Add("?.Identity", GetProperty);
      _delegates.Add("?.Expression", GetProperty);
      _delegates.Add("?.ValidationMsg", GetExpression);
      _delegates.Add("?.Validation", GetExpression);
      _delegates.Add("?.Update", GetProperty);
      _delegates.Add("?.updatewhereclause", GetProperty);

      _noMappedProperties = new ConcurrentDictionary<string, AccessorGetDelegate>(StringComparer.OrdinalIgnoreCase);
      _noMappedProperties.Add(DWNESTED, GetNoMappedProperty);
      _noMappedProperties.Add(DWDATA, GetNoMappedProperty);

      _dsMethodDelegates = new ConcurrentDictionary<string, KeyValuePair<string, DsAccessorDeletgate>>(StringComparer.OrdinalIgnoreCase);
      var sqlSelectMethods = new KeyValuePair<string, DsAccessorDeletgate>("GetSqlSelect", DataStoreMethodAccessor);
      _dsMethodDelegates.Add(DWSELECT, sqlSelectMethods);
    }

    /// <summary>
    /// Finds the accessor of the property named by the access key.
    /// </summary>
    /// <param name="accessKey">AccessKey to find member.</param>
    /// <param name="source">Base source, it will be changed by finder.</param>
    /// <returns>Whether access property success.</returns>
    public (bool, Point) Locate(AccessKey accessKey, object source, IDwExpressionManager exprManager, bool isModify, out IPropertyAccessor accessor)
    {
      // accessor is null whenever the returned flag is false; the Point then gives the location of
      // the level that failed, or default.
      accessor = null;
      if (accessKey == null || source == null)
        return (false, default);

      var mappingKey = accessKey.RawString;
      string propertyValue;
      // The handler tables are tried when the whole key has no correction, or when it has a
      // DataStore method entry and this is a Describe; any other key with a correction goes
      // straight to the rewrite below.
      if (!_corrections.TryGetValue(accessKey.RawString, out propertyValue) || (!isModify && _dsMethodDelegates.ContainsKey(accessKey.RawString)))
      {
        var cKey = accessKey.Child;
        // A single-level key has no child, so it skips every handler.
        if (cKey != null)
        {
          if (_corrections.TryGetValue($"?.{cKey.RawString}", out propertyValue))
          {
            // A child correction is rebased onto the first segment: a correction from ?.X to
            // ?.Y.Z, applied to the key emp.X, gives emp.Y.Z, which Accept applies if no handler
            // claims the key.
            propertyValue = accessKey.Value + propertyValue.Remove(0, propertyValue.IndexOf('.'));
          }

          // Column-property handlers are tried first, then the no-mapped table, then the DataStore
          // method table; the last two are keyed by the whole path.
          var matched = _delegates.TryGetValue($"?.{cKey.RawString}", out var pvDelegate);
          if (!matched)
          {
            matched = _noMappedProperties.TryGetValue(mappingKey, out pvDelegate);
          }

          if (matched)
          {
            accessor = pvDelegate(accessKey, source, exprManager);
          }

          if (!matched)
          {
            matched = _dsMethodDelegates.TryGetValue(mappingKey, out var methodDelegate);
            if (matched)
            {
              accessor = methodDelegate.Value(accessKey, source, methodDelegate.Key);
            }
          }

          // Once a handler claims the key, its result is final: a null accessor reports failure at
          // the key's own location, with no fallback to the reflection walk.
          if (matched)
          {
            if (accessor == null)
              return (false, accessKey.Location);
            return (true, default);
          }
        }
      }

      if (!string.IsNullOrWhiteSpace(propertyValue))
        accessKey.Accept(propertyValue);

      return LocateWorker(accessKey, source, exprManager, out accessor);
    }

    /// <summary>
    /// Consumes one key level per call: the level is resolved on source, and the call recurses with
    /// the child key and the found object. The walk ends at a property with no child key, which
    /// yields the accessor.
    /// </summary>
    private (bool, Point) LocateWorker(AccessKey accessKey, object source, IDwExpressionManager exprManager, out IPropertyAccessor accessor)
    {
      // A key that names only a dwo, with no property after it, locates nothing.
      if (accessKey == null)
      {
        accessor = null;
        return (false, default);
      }

      // If input object is DataStore, get mapping DwMeta instead.
      if (source is DataStoreBase store)
        source = store.DwMeta;

      // Firstly, try to find dwo from DataObject
      if (source is IDataObject dataObject)
      {
        // A #n key indexes the data object by number and any other key by name; a found dwo
        // becomes the source for the child key.
        IDwoReadOnly dwo;
        if (accessKey.IsColumn)
          dwo = dataObject[accessKey.ColumnNum];
        else
          dwo = dataObject[accessKey.Value];

        if (dwo != null)
          return LocateWorker(accessKey.Child, dwo, exprManager, out accessor);
      }

      // Second, try to find dwo from Meta
      if (source is IDwMeta dwMeta)
      {
        IReadOnlyDwoElement dwo;
        if (accessKey.IsColumn)
          dwo = GetDwo(dwMeta, accessKey.ColumnNum);
        else
          dwo = GetDwo(dwMeta, accessKey.Value);

        if (dwo != null)
          return LocateWorker(accessKey.Child, dwo, exprManager, out accessor);
      }

      // Thirdly, check whether source has specified property
      var sourceType = source.GetType();
      // Property names match without regard to case; the first match among the public properties
      // is used.
      var propertyInfo = sourceType.GetProperties().FirstOrDefault(x => x.Name.Equals(accessKey.Value, StringComparison.OrdinalIgnoreCase));
      if (propertyInfo != null)
      {
        var runtimeValue = propertyInfo.GetValue(source);
        // At the end of the chain, a property typed IExpressionable<> or Expressionable<>,
        // compared by generic type name, gets an expression accessor. It is built from the
        // property's runtime value or, when that is null, from the property, the expression
        // manager and the source. Any other property gets a value accessor bound to source.
        if (accessKey.Child == null)
        {
          // Check whether is expression
          if (propertyInfo.PropertyType.IsGenericType
            && (propertyInfo.PropertyType.Name == typeof(IExpressionable<>).Name || propertyInfo.PropertyType.Name == typeof(Expressionable<>).Name))
          {
            if (runtimeValue == null)
            {
              var options = new ExpressionOptions(propertyInfo, exprManager, (IDw)source);
              accessor = new ExpressionAccessor(options);
            }
            else
            {
              accessor = new ExpressionAccessor(runtimeValue);
            }
          }
          else
          {
            accessor = new ValueAccessor(source, propertyInfo);
          }
          return (true, default);
        }
        // A null intermediate value cannot be walked further, so the child key's location is
        // reported.
        if (runtimeValue == null)
        {
          accessor = null;
          return (false, accessKey.Child.Location);
        }
        return LocateWorker(accessKey.Child, runtimeValue, exprManager, out accessor);
      }
      else
      {
        accessor = null;
      }

      return (false, accessKey.Location);
    }

    /// <summary>
    /// TIndex picks the lookup at run time: an int is a 1-based position and a string a name; any
    /// other type finds nothing. Columns, then computes, then groups are searched, and the first
    /// hit wins, so a column hides a compute of the same name.
    /// </summary>
    private IReadOnlyDwoElement GetDwo<TIndex>(IDwMeta dwMeta, TIndex index)
    {
      // Column, compute and group metas are all dwo elements, though only IGroupMeta says so.
      IReadOnlyDwoElement GetElement<TElementMeta>(IMetaList<TElementMeta> registry)
      {
        IReadOnlyDwoElement element = null;
        if (typeof(TIndex) == typeof(int))
          element = (IReadOnlyDwoElement)GetAtPosition(registry, index);
        else if (typeof(TIndex) == typeof(string))
          element = (IReadOnlyDwoElement)registry.Find(index.ToString());

        return element;
      }

      var column = GetElement(dwMeta.Columns);
      if (column != null)
        return column;
      var compute = GetElement(dwMeta.Computes);
      if (compute != null)
        return compute;
      var group = GetElement(dwMeta.Groups);
      if (group != null)
        return group;

      return null;
    }

    /// <summary>
    /// Gets the element at a 1-based position like #2; a position outside the list gives null
    /// instead of throwing.
    /// </summary>
    private static TElementMeta GetAtPosition<TElementMeta, TIndex>(IMetaList<TElementMeta> registry, TIndex index)
    {
      // Only reached with an int TIndex; the boxed round trip turns the generic index into an int.
      // #3 on a list of two gives default.
      var position = (int)(object)index;
      if (position < 1 || position > registry.Count)
        return default;
      return registry[position - 1];
    }

    /// <summary>
    /// The three handlers differ in what they read: GetProperty reads the member named by the child
    /// key, GetColType always reads ClrType, and GetExpression reads the Expression member of the
    /// child-named property.
    /// </summary>
    private IPropertyAccessor GetProperty(AccessKey accessKey, object source, IDwExpressionManager exprManager) => GetProperty(accessKey, source, exprManager, null, null);

    private IPropertyAccessor GetColType(AccessKey accessKey, object source, IDwExpressionManager exprManager) => GetProperty(accessKey, source, exprManager, "ClrType");

    private IPropertyAccessor GetExpression(AccessKey accessKey, object source, IDwExpressionManager exprManager) => GetProperty(accessKey, source, exprManager, null, "Expression");

    /// <summary>
    /// Finds a column or compute named by the key's first level and reads a property on it. Returns
    /// null when the source is not a DwMeta, the name matches nothing, or no property matches.
    /// </summary>
    private IPropertyAccessor GetProperty(AccessKey accessKey, object source, IDwExpressionManager exprManager, string property, string subProperty = null)
    {
      if (source is DataStoreBase store)
        source = store.DwMeta;

      if (source is DwMeta dwMeta)
      {
        object obj = null; var isDataObject = false;var isCompute = false;
        if (accessKey.IsColumn)
          obj = dwMeta.DataWindow.Table.FindColumnById(accessKey.ColumnNum);
        else
          obj = dwMeta.DataWindow.Table.FindColumn(accessKey.Value);

        // Table columns are searched first; only a name with no table column falls back to the
        // computes and sets isCompute.
        if (obj == null)
        {
          obj = dwMeta.Computes.FirstOrDefault(m => m.Name.Equals(accessKey.Value, StringComparison.OrdinalIgnoreCase));
          isCompute = true;
        }
        else
          isDataObject = true;

        if (obj == null) return null;


        // The handlers that pass a null property are reached only for keys with a child, so Child
        // is set here.
        if (property == null)
          property = accessKey.Child.Value;



        var propertyInfo = obj.GetType().GetProperties().FirstOrDefault(x => x.Name.Equals(property, StringComparison.OrdinalIgnoreCase));
        // A name not found on the table column is retried on the Meta column of the same name,
        // whether the key names the column or numbers it. A key with three levels first goes down
        // through the middle property.
        if (propertyInfo == null && isDataObject)
        {
          var name = ((IDwColumn)obj).Name;
          obj = dwMeta.Columns.FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
          if(accessKey.Child.Child != null)
          {
            // For a three-level key col.b.c, b is read from the Meta column, and c becomes the
            // property looked up on its value.
            propertyInfo = obj.GetType().GetProperties().FirstOrDefault(x => x.Name.Equals(accessKey.Child.Value, StringComparison.OrdinalIgnoreCase));
            obj = propertyInfo.GetValue(obj);
            property = accessKey.Child.Child.Value;
          }

          if(obj != null)
            propertyInfo = obj.GetType().GetProperties().FirstOrDefault(x => x.Name.Equals(property, StringComparison.OrdinalIgnoreCase));
        }

        if (propertyInfo != null)
        {
          var value = propertyInfo.GetValue(obj);
          // For a compute the property's own name becomes the sub-property, so for
          // compute.Expression the Expression member of that value is read.
          if (isCompute)
            subProperty = property;

          if (subProperty != null)
          {
            var subPropertyInfo = propertyInfo.PropertyType.GetProperty(subProperty);
            return new ValueAccessor(value, subPropertyInfo);
          }

          if (propertyInfo.PropertyType.IsGenericType)
          {
            // Check whether is expression
            if (propertyInfo.PropertyType.Name == typeof(IExpressionable<>).Name || propertyInfo.PropertyType.Name == typeof(Expressionable<>).Name)
            {
              if (value == null)
              {
                var options = new ExpressionOptions(propertyInfo, exprManager, (IDw)source);
                return new ExpressionAccessor(options);
              }
              return new ExpressionAccessor(value);
            }
          }
          return new ValueAccessor(obj, propertyInfo);
        }
      }

      return null;
    }

    /// <summary>
    /// Computes values with no backing member. DataWindow.Nested is true when the meta lists any
    /// report and false otherwise. DataWindow.Data is the store's ExportString text, or null when
    /// the source was a meta rather than a DataStore.
    /// </summary>
    private IPropertyAccessor GetNoMappedProperty(AccessKey accessKey, object source, IDwExpressionManager exprManager)
    {
      DataStoreBase store = null;
      if (source is DataStoreBase s1)
      {
        store = s1;
        source = store.DwMeta;
      }
      var keyStr = accessKey.RawString?.Trim().ToLower();
      var ptvalue = new ValueAccessor(null);
      if (source is IDwMeta dw)
      {
        if (keyStr.Equals(DWNESTED, StringComparison.OrdinalIgnoreCase))
        {
          ptvalue.SetValue(false);
          if (dw.Reports.Count > 0)
          {
            ptvalue.SetValue(true);
          }
        }
        else if (keyStr.Equals(DWDATA, StringComparison.OrdinalIgnoreCase))
        {
          string value = store != null ? store.ExportString() : null;
          ptvalue.SetValue(value);
        }
      }

      // The accessor is returned even when no value was set, so Locate counts the key as found.
      return ptvalue;
    }

    /// <summary>
    /// Calls the named public method on the store by reflection with no arguments, matching the
    /// name without regard to case and taking the first overload found.
    /// </summary>
    private IPropertyAccessor DataStoreMethodAccessor(AccessKey accessKey, object source, string method)
    {
      if (source is DataStoreBase store)
      {
        var methodInfo = store.GetType().GetMethods()
                                            .Where(m => m.Name.Equals(method, StringComparison.OrdinalIgnoreCase))
                                            .FirstOrDefault();

        object value = null;

        // Only DataWindow.Table.Select has this fallback, and a null SelectAttribute still falls
        // through to the method call.
        if (DWSELECT.Equals(accessKey.RawString, StringComparison.OrdinalIgnoreCase) && store.DataContext == null)
        {
          // If this datastore comes from CREATE, the SQLSelect from meta.
          value = store.DwMeta.DataWindow.Table.SelectAttribute;
        }

        if (value == null)
          value = methodInfo.Invoke(store, null);

        return new ValueAccessor(value);
      }
      // Any other source gives null, which Locate reports as failure at the key's location.
      return null;
    }

    public static readonly PropertyLocator Instance = new PropertyLocator();
  }
}
