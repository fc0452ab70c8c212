namespace DallaVo.Data;

/// <summary>
///     Model Getter with LINQ Grouping.
/// </summary>
internal class WrapGetter<TModel> : IGroupingGetter<TModel>
{
    private readonly IGrouping<object, IGroupingGetter<TModel>>? _group;

    /// <summary>
    ///     Construct WrapGetter.
    /// </summary>
    /// <param name="row">The reference of ModelGetter.</param>
    public WrapGetter(IDwDataRow row) : this(false)
    {
        // The row value must be of type TModel, otherwise the cast throws InvalidCastException.
        Value = (TModel)row.Value;
    }

    /// <summary>
    ///     Construct WrapGetter.
    /// </summary>
    /// <param name="group">LINQ grouping result.</param>
    public WrapGetter(IGrouping<object, IGroupingGetter<TModel>> group) : this(true)
    {
        // Only group wrappers set _group, and only row wrappers set Value.
        _group = group;
    }

    /// <summary>
    /// IsGroup is fixed at construction time: true for a group wrapper and false for a row wrapper.
    /// </summary>
    private WrapGetter(bool hasChild)
    {
        IsGroup = hasChild;
    }

    #region IGroupingGetter Members

    /// <summary>
    ///     The value of this object is in a subTotal group.
    /// </summary>
    public bool IsGroup { get; }

    /// <summary>
    ///     If it is a ModelGetter, this property is a ModelGetter object.
    /// </summary>
    public TModel Value { get; }

    /// <summary>
    ///     The key of this grouping.
    /// </summary>
    public object Key => _group.Key;


    /// <summary>
    ///     Returns an enumerator that iterates through this grouping.
    /// </summary>
    public IEnumerator<IGroupingGetter<TModel>> GetEnumerator()
    {
        // Enumerating a row wrapper also throws, because it has no group; check IsGroup first.
        return _group.GetEnumerator();
    }


    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion
}
