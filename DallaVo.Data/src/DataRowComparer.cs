/*
 * Orders DwDataRow items by a value selected from each row's Value, and compares the two selected
 * values with ObjectComparer.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DallaVo.Data
{
  internal class DataRowComparer<TModel, TValue> : IComparer<DwDataRow<TModel>>
  {
    private readonly Func<object, TValue> _selector;
    private readonly ObjectComparer _comparer;
    private readonly TValue _value;

    public DataRowComparer(Func<object, TValue> selector, TValue value)
    {
      _selector = selector;
      _value = value;
      _comparer = new ObjectComparer();
    }
    public int Compare(DwDataRow<TModel> x, DwDataRow<TModel> y)
    {
      var xValue = _selector(x.Value);
      // A null y stands for the value given at construction, so a row can be compared against a
      // plain key.
      var yValue = y == null ? _value : _selector(y.Value);

      return _comparer.Compare(xValue, yValue);
    }
  }
}
