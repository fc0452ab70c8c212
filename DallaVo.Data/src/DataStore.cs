#pragma warning disable CS1591
#nullable disable

using System;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Collections.Generic;
using RalmeLia.Commons;
using RalmeLia.Expressions;
using RalmeLia.Data;

namespace DallaVo.Data;

public class DataStore : DataStoreBase, IDataStore
{
    public DataStore() : base() { }

    public DataStore(string dataObject) : base(dataObject) { }

    public DataStore(string dataObject, DataContext context) : base(dataObject, context) { }

    /// <summary>
    /// Runs the dataObject constructor first, so entries are imported into a source that already
    /// exists.
    /// </summary>
    public DataStore(string dataObject, IEnumerable<IModelEntry> modelEntries) : this(dataObject)
    {
        ImportEntry(modelEntries);
    }

    public DataStore(Type modelType) : base(modelType) { }

    public DataStore(Type modelType, DataContext context) : base(modelType, context) { }

    internal DataStore(IDataSource dataSource) : base(dataSource) { }

    /// <summary>
    /// Private constructors are reached only through Create, after the metadata has been resolved.
    /// </summary>
    private DataStore(IDwMeta dwMeta) : base(dwMeta) { }

    private DataStore(IDwMeta dwMeta, DataContext context) : base(dwMeta, context) { }

    /// <summary>
    /// Concrete DwMeta instances get ExpResovle(null) before the store is built. Other IDwMeta
    /// implementations are passed on unchanged.
    /// </summary>
    public static IDataStore Create(IDwMeta dwMeta)
    {
        if (dwMeta is DwMeta dw) dw.ExpResovle(null);
        return new DataStore(dwMeta);
    }

    public static IDataStore Create(IDwMeta dwMeta, DataContext context)
    {
        if (dwMeta is DwMeta dw) dw.ExpResovle(null);
        return new DataStore(dwMeta, context);
    }

    /// <summary>
    /// Resolves a name against compute columns first, then nested reports. A name present in both
    /// is treated as a compute. Returns false with value null when neither matches.
    /// </summary>
    internal bool TryGetComputeValue(int index, string name, IDwDataRow row, out object value)
    {
        value = null;
        //check compute
        if (DataSource.DwMeta.Computes.Exists(name))
        {
            var computeExpression = DataSource.DwMeta.Computes.Find(name).Expression as IDwExpression;
            value = computeExpression.Delegate(this, row);
            return true;
        }

        //check report
        if (DataSource.DwMeta.Reports.Exists(name))
        {
            var report = DataSource.DwMeta.Reports[name];

            // A new DataStore is built and retrieved on every call, sharing the parent's
            // DataContext. Its rows come from the nest arguments evaluated for this row index.
            var ds = new DataStore(report.DataObject, DataSource.DataContext);
            ds.RetrieveNested(DataSource, index, report.Nest_Arguments);
            value = ds;
            
            return true;
        }

        return false;
    }

    public object this[int index]
    {
        get { return DataSource.Buffer.Primary[index]; }
        // The non-generic IList setter replaces the whole row object at that position.
        set { ((IList)DataSource.Buffer.Primary)[index] = value; }
    }

    /// <summary>
    /// Gets the element in the collection at the current position of the enumerator.
    /// </summary>
    public object Current
    {
        // Reflects the enumerator position of the primary buffer, not the Index used by Evaluate.
        get { return DataSource.Buffer.Primary.Current; }
    }

    public string DataObject
    {
        get { return DataSource.DwMeta.Name; }
        // Re-initializes the source under the new name. It keeps the current DataContext when a
        // source exists and passes null otherwise.
        set { OnInitializeSource(value, null, null, _source?.DataContext); }
    }

    /// <summary>
    /// Indicates whether the instance is generic.
    /// </summary>
    /// <remarks>
    /// Specifies whether a field or property is generic. Specifically, whether a field or property is an open constructed
    /// type, a generic type parameter, or an array that contains open constructed types or generic type parameters.
    /// </remarks>
    protected override bool IsGeneric
    {
        // The store is non-generic, and the model type is supplied per call through TModel
        // parameters.
        get { return false; }
    }

    #region Method - Object Access

    /// <summary>
    /// This function returns an Object from the current PowerBuilder object class.
    /// </summary>
    /// <returns>Reference to an IDwMeta instance.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Object property is deprecated, please use DwMeta instead.")]
    public IDwMeta Object => DataSource.DwMeta;

    #endregion

    #region Method - Transaction Access

    /// <summary>
    /// This function Sets a specified Transaction for the current instance.
    /// </summary>
    /// <param name="context">A specified data context.</param>
    /// <returns>True if succeeds and False if failed.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("SetDataContext method is deprecated, please use DataContext property instead.")]
    public bool SetDataContext(DataContext context)
    {
        // Returns false before any source exists, and the context is not kept for later.
        if (_source != null)
        {
            _source.DataContext = context;
            return true;
        }

        return false;
    }

    #endregion

    #region Method - Validate Access

    /// <summary>
    /// This function returns the validation rule.
    /// </summary>
    public string GetValidate(short column)
    {
        var col = DwMeta.DataWindow.Table.FindColumnById(column);

        // Returns an empty string when the column is not found or has no validation rule, never
        // null.
        return col?.Validation == null ? string.Empty : col.Validation.Expression;
    }

    /// <summary>
    /// This function returns the validation rule.
    /// </summary>
    public string GetValidate(string column)
    {
        // Normalizes the name before lookup, so the table search uses the checked form.
        column = CheckColumnName(column);

        var col = DwMeta.DataWindow.Table.FindColumn(column);

        return col?.Validation == null ? string.Empty : col.Validation.Expression;
    }

    #endregion

    #region Method - Buffer Access

    /// <summary>
    /// Add a specified <?> to the end of the DataStore's primary buffer.
    /// </summary>
    /// <param name="item">The object of the type defined in dw to add to the end of the primary buffer.</param>
    public void Add<TModel>(TModel item)
    {
        DataSource.Buffer.Primary.Add(item);
    }

    /// <summary>
    /// Inserts an <?> into the DataStore's primary buffer at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which item should be inserted.</param>
    /// <param name="item">The object of the type defined in dw to insert into the collection's primary buffer..</param>
    public void Insert<TModel>(int index, TModel item)
    {
        DataSource.Buffer.Primary.Insert(index, item);
    }

    /// <summary>
    /// Determines whether an element is in the DataStore's primary buffer.
    /// </summary>
    /// <param name="item">The object to locate in the collection's primary buffer.</param>
    /// <returns>true if item is found in the collection's primary buffer; otherwise, false.</returns>
    public bool Contains<TModel>(TModel item)
    {
        return DataSource.Buffer.Primary.Contains(item);
    }

    /// <summary>
    /// Determines the index of a specific item in the DataStore's primary buffer.
    /// </summary>
    /// <param name="item">The object to locate in the collection's primary buffer..</param>
    /// <returns>The index of item if found in the DataStore's primary buffer; otherwise, -1.</returns>
    public int IndexOf<TModel>(TModel item)
    {
        return DataSource.Buffer.Primary.IndexOf(item);
    }

    /// <summary>
    /// Copies the items of the DataStore's primary buffer to an <![CDATA[Array]]> (of the type specified in the DataWindow),
    /// starting at a particular <![CDATA[Array]]> index.
    /// </summary>
    /// <param name="array">The one-dimensional <![CDATA[Array]]> that is the destination of the items copied from the IDwDataBuffer.
    /// The <![CDATA[Array]]> must have zero-based indexing.</param>
    /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
    /// <exception cref="ArgumentNullException">Array is null.</exception>
    /// <exception cref="InvalidCastException">The type of the source IDwBuffer cannot be cast automatically to the type of the destination array.</exception>
    public void CopyTo<TModel>(TModel[] array, int arrayIndex)
    {
        DataSource.Buffer.Primary.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the DataStore's primary buffer and move to the detete buffer.
    /// </summary>
    /// <param name="item">The object to remove from the DataStore's primary buffer.</param>
    /// <returns>true if item was successfully removed from the DataStore's primary buffer; otherwise, false.
    /// This method also returns false if item is not found in the DataStore's primary buffer.</returns>
    public new bool Remove<TModel>(TModel item)
    {
        // Hides the base generic method so it is exposed here. The removed row goes to the delete
        // buffer.
        return base.Remove(item);
    }

    /// <summary>
    /// Removes all the elements that match the conditions defined by the specified predicate from the DataStore's primary buffer and move to the delete buffer.
    /// </summary>
    /// <param name="predicate">The conditions of the elements to remove.</param>
    /// <returns>The number of elements removed from the DataStore's primary buffer .</returns>
    /// <exception cref="ArgumentNullException">match is null.</exception>
    public new int RemoveAll<TModel>(Predicate<TModel> predicate)
    {
        return base.RemoveAll(predicate);
    }

    /// <summary>
    /// Inserts a empty row in the DataStore's primary buffer at the position you specify.
    /// </summary>
    /// <param name="row">The row number where you want to insert the new row. 
    /// Row can be a value between 1 and the DataStore's RowCount + 1.
    /// (When Row is RowCount + 1, the new row is added at the end.)</param>
    /// <returns>The row number of the inserted row if it succeeds and -1 if an error occurs.</returns>
    public int InsertRow(int row)
    {
        var buffer = DataSource.Buffer.Primary;

        // The returned index is the one produced by CheckRowIndex, which may differ from the
        // argument passed in. Evaluate calls it with false, and insertion calls it with true.
        row = CheckRowIndex(buffer, row, true);
        buffer.InsertEmpty(row, true, false);
        return row;
    }

    /// <summary>
    /// Inserts a empty row in the DataStore's primary buffer at the end.
    /// </summary>
    /// <returns>The row number of the inserted row if it succeeds and -1 if an error occurs.</returns>
    public int AddRow()
    {
        // The empty row goes to the end, so its index is the new RowCount minus one. For example,
        // 3 rows before the call returns 3.
        DataSource.Buffer.Primary.AddEmpty();
        return RowCount - 1;
    }

    #endregion

    #region Method - Filter and Sort

    /// <summary>
    /// Sets the filter values of this DataWindow specified by DataWindow Filter.
    /// </summary>
    /// <param name="format">A string specifying the filter criteria in valid PowerBuilder syntax.</param>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool SetFilter(string format)
    {
        return DataSource.SetFilter(format);
    }

    /// <summary>
    /// Removes all filters defined for this DataWindow object by uses format to execute a filter action again.
    /// </summary>
    /// <param name="format">A string specifying the filter criteria in valid PowerBuilder syntax.</param>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool Filter(string format)
    {
        return DataSource.Filter(format);
    }

    /// <summary>
    /// Filters the rows in the primary buffer based on the specified predicate delegate method.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="match">
    /// The System.Predicate`1 delegate that defines the conditions of the filter. 
    /// You can supply it using either lambda expression(e.g. m => m.Column1 == "AAA" && m.Column2 == 123) 
    /// or an anonymous method(e.g. delegate(<![CDATA[TModel]]> m) { return m.Column1 == "AAA" && m.Column2 == 123; }).
    /// </param>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool Filter<TModel>(Func<TModel, bool> predicate)
    {
        return DataSource.Filter(predicate);
    }

    /// <summary>
    /// Filters the rows in the primary buffer based on the specified predicate expression.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="match">The System.Linq.Expressions.Expression`1 delegate that defines the conditions of the filter. It supply using lambda expression(e.g. m => m.Column1 == "AAA" && m.Column2 == 123).</param>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool FilterEx<TModel>(Expression<Func<TModel, bool>> expression)
    {
        return DataSource.FilterEx(expression);
    }

    /// <summary>
    /// Sorts the rows in the primary buffer based on the specified function.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="keySelector">A function to extract a key from an model element.</param>
    /// <returns>A collection IOrderable&lt;<![CDATA[TModel]]>&gt; whose elements are sorted according to a key.</returns>
    /// <remarks>It will be ignored if the primary buffer has used sort function only once with the same condition.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("OrderBy method is deprecated, please use SortBy method instead.")]
    public IOrderable<TModel> OrderBy<TModel>(Func<TModel, object> keySelector)
    {
        var dataBuffer = (DwDataPrimaryBuffer<TModel>)DataSource.Buffer.Primary;
        // Same call as SortBy, kept under the obsolete name.
        return dataBuffer.OrderBy(keySelector, true);
    }

    /// <summary>
    /// Sorts the rows in the primary buffer in descending order based on the specified function.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="keySelector">A function to extract a key from an model element.</param>
    /// <returns>A collection IOrderable&lt;<![CDATA[TModel]]>&gt; whose elements are sorted according to a key.</returns>
    /// <remarks>It will be ignored if the primary buffer has used sort function only once with the same condition.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("OrderByDescending method is deprecated, please use SortByDescending method instead.")]
    public IOrderable<TModel> OrderByDescending<TModel>(Func<TModel, object> keySelector)
    {
        var dataBuffer = (DwDataPrimaryBuffer<TModel>)DataSource.Buffer.Primary;
        return dataBuffer.OrderByDescending(keySelector, true);
    }

    /// <summary>
    /// Sorts the rows in the primary buffer based on the specified function.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="keySelector">A function to extract a key from an model element.</param>
    /// <returns>A <![CDATA[IDwDataQuery<TModel>]]> whose elements are sorted according to a key.</returns>
    public IOrderable<TModel> SortBy<TModel>(Func<TModel, object> keySelector)
    {
        var dataBuffer = (DwDataPrimaryBuffer<TModel>)DataSource.Buffer.Primary;
        return dataBuffer.OrderBy(keySelector, true);
    }

    /// <summary>
    /// Sorts the rows in the primary buffer in descending order based on the specified function.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="keySelector">A function to extract a key from an model element.</param>
    /// <returns>A <![CDATA[IDwDataQuery<TModel>]]> whose elements are sorted according to a key.</returns>
    public IOrderable<TModel> SortByDescending<TModel>(Func<TModel, object> keySelector)
    {
        var dataBuffer = (DwDataPrimaryBuffer<TModel>)DataSource.Buffer.Primary;
        return dataBuffer.OrderByDescending(keySelector, true);
    }


    /// <summary>
    /// Sets the sort values of this DataWindow specified by Sort.
    /// </summary>
    /// <param name="format">A string specifying the sort criteria in valid PowerBuilder syntax.</param>
    /// <returns>True if it succeeds and False if an error occurs. </returns>
    public bool SetSort(string format)
    {
        return DataSource.SetSort(format);
    }

    /// <summary>
    /// Orders the rows in the primary buffer based on the specified sort criteria.
    /// </summary>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool Sort(string format = null)
    {
        // Sort expressions are evaluated with the retrieve arguments, so they may refer to them.
        return DataSource.Sort(format, (lambdaDelegate, row) => lambdaDelegate(this, row, RetrieveArguments));
    }

    #endregion

    #region Method - Find

    /// <summary>
    /// This function evaluates any expression and returns its value.
    /// The expression can include Compute column names, Function calls, 
    /// and percentages(Rows prefixed by % instead of #).
    /// </summary>
    /// <typeparam name="TValue">The type of the expression evaluated.</typeparam>
    /// <param name="expression">A string that specifies the expression to evaluate.</param>
    /// <returns>The value of the expression evaluated.</returns>
    public TValue Evaluate<TValue>(string expression)
    {
        // Uses the store's current Index as the row.
        return Evaluate<TValue>(expression, Index);
    }

    /// <summary>
    /// This function evaluates any expression for a specific row and returns its value.
    /// The expression can include Compute column names, Function calls, and percentages.
    /// </summary>
    /// <typeparam name="TValue">The type of the expression evaluated.</typeparam>
    /// <param name="expression">A string that specifies the expression to evaluate. </param>
    /// <param name="row">An integer that specifies the row number to evaluate for.</param>
    /// <returns>The value of the expression evaluated.</returns>
    public TValue Evaluate<TValue>(string expression, int row)
    {
        var buffer = DataSource.Buffer.Primary;

        // A negative row after checking gives a null data row. The expression then evaluates
        // without a row context.
        row = CheckRowIndex(buffer, row, false);

        var dataRow = row < 0 ? null : buffer.GetRow(row);

        return (TValue)GetExpressionManager().Eval.Evaluate(expression, this, dataRow);
    }

    /// <summary>
    /// This function finds a row in the specified buffer or the current buffer that matches the specified expression.
    /// </summary>
    /// <param name="expression">A string that contains the expression for which to search.</param>
    /// <param name="start">A positive integer that defines the first row to search. The default is 1.</param>
    /// <param name="end">A positive integer that defines the last row number to search.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The row number of the first row found or 0 if no row matches the criteria.</returns>
    public int FindIndex(string expression, int start, int end, DwBuffer bufferType = DwBuffer.Primary)
    {
        // The expression is compiled on every call and its result is cast to bool. A non-boolean
        // expression throws InvalidCastException for the first row tested.
        var lambda = ((DwMeta)DwMeta).ExprManager.Eval.Compile(expression);

        return DataSource.Buffer.GetDataBuffer(bufferType)
                    .FindIndexByRow(row => (bool)lambda(this, row), start, end);
    }

    /// <summary>
    /// This function finds a row in the specified buffer or the current buffer that matches the specified expression.
    /// </summary>
    /// <param name="predicate">A string that contains the expression for which to search.</param>
    /// <param name="start">An integer that defines the first row number to search. The default is 0.</param>
    /// <param name="end">An integer that defines the last row number to search.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The row number of the first row found or -1 if no row matches the criteria.</returns>
    public int FindIndex<TModel>(Predicate<TModel> predicate, int start, int end, DwBuffer bufferType = DwBuffer.Primary)
    {
        // Every row in the range is cast to TModel. A TModel other than the stored model type
        // throws InvalidCastException.
        return DataSource.Buffer.GetDataBuffer(bufferType).FindIndex(m => predicate((TModel)m), start, end);
    }

    /// <summary>
    /// This function finds a row in the buffer specified that matches the specified expression.
    /// </summary>
    /// <param name="expression">A string that contains the expression for which to search.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The row number of the first row found or -1 if no row matches the criteria.</returns>
    public int FindIndex(string expression, DwBuffer bufferType = DwBuffer.Primary)
    {
        // Searches from 0 up to TotalCount in the chosen buffer.
        return FindIndex(expression, 0, TotalCount, bufferType);
    }

    /// <summary>
    /// This function finds a row in the buffer specified that matches the specified expression.
    /// </summary>
    /// <param name="predicate">A string that contains the expression for which to search.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The row number of the first row found or -1 if no row matches the criteria.</returns>
    public int FindIndex<TModel>(Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary)
    {
        return FindIndex(predicate, 0, TotalCount, bufferType);
    }

    /// <summary>
    /// This function finds the first row that matches the specified expression.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="expression">The System.Linq.Expressions.Expression to evaluate for the find function.</param>
    /// <param name="start">An integer that defines the first row to search. The default is 0.</param>
    /// <param name="end">An integer that defines the last row to search. The default is TotalCount - 1.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The first matching row, or the default value if no row matches.</returns>
    public TModel Find<TModel>(string expression, int start, int end, DwBuffer bufferType = DwBuffer.Primary)
    {
        var rowIndex = FindIndex(expression, start, end, bufferType);
        var buffer = DataSource.Buffer.GetDataBuffer(bufferType);

        // A negative index means no match and returns default(TModel). For reference models that
        // is null, for value types their zero value.
        return rowIndex <= -1 ? default(TModel) : (TModel)buffer[rowIndex];
    }

    /// <summary>
    /// This function finds the first row that matches the specified expression.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="expression">The System.Linq.Expressions.Expression to evaluate for the find function.</param>
    /// <param name="start">An integer that defines the first row to search. The default is 0.</param>
    /// <param name="end">An integer that defines the last row to search. The default is TotalCount - 1.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The first matching row, or the default value if no row matches.</returns>
    public TModel Find<TModel>(Predicate<TModel> predicate, int start, int end, DwBuffer bufferType = DwBuffer.Primary)
    {
        var rowIndex = FindIndex(predicate, start, end, bufferType);
        var buffer = DataSource.Buffer.GetDataBuffer(bufferType);

        return rowIndex <= -1 ? default(TModel) : (TModel)buffer[rowIndex];
    }

    /// <summary>
    /// This function finds the first row that matches the specified expression.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="expression">The System.Linq.Expressions.Expression to evaluate for the find function.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The first matching row, or the default value if no row matches.</returns>
    public TModel Find<TModel>(string expression, DwBuffer bufferType = DwBuffer.Primary)
    {
        return Find<TModel>(expression, 0, TotalCount, bufferType);
    }

    /// <summary>
    /// This function finds the first row that matches the specified expression.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="expression">The System.Linq.Expressions.Expression to evaluate for the find function.</param>
    /// <param name="bufferType">Indicates which buffer to search. The default is DwBuffer.Primary.</param>
    /// <returns>The first matching row, or the default value if no row matches.</returns>
    public TModel Find<TModel>(Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary)
    {
        return Find(predicate, 0, TotalCount, bufferType);
    }

    #endregion

    #region Method - Linq

    /// <summary>
    /// Converts a IDwBuffer to an equivalent IQueryable, so that you can use query operations on a collection.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element in the collection.</typeparam>
    /// <returns>An System.Linq.IQueryable&lt;<![CDATA[TModel]]>&gt; that you can query against.</returns>
    public IQueryable<TModel> AsQueryable<TModel>()
    {
        return DataSource.Buffer.Primary.AsQueryable<TModel>();
    }

    /// <summary>
    /// Determines whether any rows meets the conditions defined by the specified predicate.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>true if any rows meets the conditions defined by the specified predicate; otherwise, false.</returns>
    public bool Exists<TModel>(Predicate<TModel> predicate)
    {
        return GetRowModels<TModel>(predicate).Any();
    }

    /// <summary>
    /// Converts a IDwBuffer to an equivalent IEnumerable, so that you can use query operations on a collection.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="buffer">To specify a data buffer to be queried.</param>
    /// <returns>An System.Collections.IEnumerable&lt;<![CDATA[TModel]]>&gt; that you can query against.</returns>
    /// <exception cref="InvalidCastException">Thrown when the type object cannot be cast automatically to the type of the DwDataBuffer.</exception>
    public IEnumerable<TModel> AsEnumerable<TModel>(DwBuffer bufferType = DwBuffer.Primary)
    {
        // Requires exactly the stored model type. A base or derived type throws
        // InvalidCastException instead of converting.
        if (DwMeta.ModelType == typeof(TModel))
            return DataSource.Buffer.GetDataBuffer(bufferType).AsEnumerable<TModel>();

        throw new InvalidCastException($"Cannot convert type IDwbuffer<{DwMeta.ModelType}> to IEnumerable<{typeof(TModel)}>.");
    }

    /// <summary>
    /// Returns the first rows of the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <returns>The first row, or a default value if the sequence contains no rows.</returns>
    public TModel FirstOrDefault<TModel>()
    {
        // Delegates with a null predicate to the overload that filters.
        return FirstOrDefault<TModel>(null);
    }

    /// <summary>
    /// Returns the first rows of the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="predicate">To specify a data buffer to be queried.</param>
    /// <returns>The first row, or a default value if the sequence contains no rows.</returns>
    public TModel FirstOrDefault<TModel>(Predicate<TModel> predicate)
    {
        return GetRowModels(predicate).FirstOrDefault();
    }

    /// <summary>
    /// Returns the last rows of the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <returns>The last row, or a default value if the sequence contains no rows.</returns>
    public TModel LastOrDefault<TModel>()
    {
        return LastOrDefault<TModel>(null);
    }

    /// <summary>
    /// Returns the last rows of the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>The last row, or a default value if the sequence contains no rows.</returns>
    public TModel LastOrDefault<TModel>(Predicate<TModel> predicate)
    {
        return GetRowModels(predicate).LastOrDefault();
    }

    /// <summary>
    /// Computes the sum of the column of projected values.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The sum of the projected column.</returns>
    public decimal Sum<TModel>(Func<TModel, decimal> selector)
    {
        return Sum(selector, null);
    }

    /// <summary>
    /// Computes the sum of the column of projected values.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>The sum of the projected column.</returns>
    public decimal Sum<TModel>(Func<TModel, decimal> selector, Predicate<TModel> predicate)
    {
        // Enumerable.Sum returns 0 when no rows match.
        return GetRowModels(predicate).Sum(selector);
    }

    /// <summary>
    /// Invokes a projection function on each column and returns the maximum resulting value.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The maximum value in the projected column.</returns>
    public TResult Max<TModel, TResult>(Func<TModel, TResult> selector)
    {
        return Max(selector, null);
    }

    /// <summary>
    /// Invokes a projection function on each column and returns the maximum resulting value.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>The maximum value in the projected column.</returns>
    public TResult Max<Tmodel, TResult>(Func<Tmodel, TResult> selector, Predicate<Tmodel> predicate)
    {
        // With no matching rows, Enumerable.Max throws for a non-nullable TResult and returns null
        // for a nullable or reference TResult.
        return GetRowModels(predicate).Max(selector);
    }

    /// <summary>
    /// Invokes a transform function on each column and returns the minimum resulting value.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The minimum value in the projected column.</returns>
    public TResult Min<TModel, TResult>(Func<TModel, TResult> selector)
    {
        return Min(selector, null);
    }

    /// <summary>
    /// Invokes a transform function on each column and returns the maximum resulting value.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>The minimum value in the projected column.</returns>
    public TResult Min<TModel, TResult>(Func<TModel, TResult> selector, Predicate<TModel> predicate)
    {
        // With no matching rows, Enumerable.Min throws for a non-nullable TResult and returns null
        // for a nullable or reference TResult.
        return GetRowModels(predicate).Min(selector);
    }


    /// <summary>
    /// Computes the average of the column of projected values.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The average of the projected column.</returns>
    public decimal Avg<TModel>(Func<TModel, decimal> selector)
    {
        return Avg(selector, null);
    }

    /// <summary>
    /// Computes the average of the column of projected values.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>The average of the projected column.</returns>
    public decimal Avg<TModel>(Func<TModel, decimal> selector, Predicate<TModel> predicate)
    {
        // Enumerable.Average throws InvalidOperationException when no rows match. Callers need at
        // least one matching row.
        return GetRowModels(predicate).Average(selector);
    }

    /// <summary>
    /// Returns the number of rows of the primary buffer that meet the conditions defined by the specified predicate.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>rows counts.</returns>
    public int Count<TModel>(Predicate<TModel> predicate)
    {
        return GetRowModels(predicate).Count();
    }

    #endregion

    #region Method - Nested Report Access

    /// <summary>
    /// This function gets information about a nested report. 
    /// You get a DataStore to receive the information from the nested report.
    /// </summary>
    /// <param name="name">A string that specifies the name of the nested report.  </param>
    /// <returns>The nested report's DataStore if it succeeds and null if an error occurs. </returns>
    public IDataStore GetChild(string name)
    {
        return (IDataStore)ChildAccessor.GetChild(name);
    }

    /// <summary>
    /// This function gets information about a nested report. 
    /// You get a DataStore to receive the information from the nested report.
    /// </summary>
    /// <param name="name">A string that specifies the name of the nested report.</param>
    /// <param name="child">DataStore to receive the information from the nested report.</param>
    /// <returns>True if it succeeds and False if an error occurs. </returns>
    public bool GetChild(string name, out IDataStore child)
    {
        child = null;
        // On failure child stays null and false is returned.
        if (ChildAccessor.TryGetChild(name, out IDataStoreBase ds))
        {
            child = (IDataStore)ds;
            return true;
        }

        return false;
    }

    #endregion

    #region Method - Model Rows Access

    /// <summary>
    /// This function inserts a new row after the last row in the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="model">The type object of new row to add.</param>
    /// <returns>The row number of the inserted row.</returns>
    public int AddRow<TModel>(TModel model)
    {
        // IList.Add returns the position of the added item, which is used as the new row number.
        return DataSource.Buffer.Primary.Add(model);
    }

    /// <summary>
    /// This function inserts a set of new rows after the last row in the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="list">The collection of objects to add to the primary buffer.</param>
    /// <returns>The row number of the last inserted row.</returns>
    public int AddRow<TModel>(IEnumerable<TModel> list)
    {
        // Models are boxed to object because the primary buffer takes untyped rows.
        return DataSource.Buffer.Primary.AddRange(list.Select(m => (object)m), true);
    }

    /// <summary>
    /// This function logically deletes the specified type object.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="model">The type object to delete.</param>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool DeleteRow<TModel>(TModel model)
    {
        return Remove(model);
    }

    /// <summary>
    /// This function logically deletes the specified row.
    /// </summary>
    /// <param name="row">The row number to delete.</param>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool DeleteRow(int row)
    {
        var buffer = DataSource.Buffer.Primary;

        // Handlers of OnRowDeleting can cancel by setting IsCancel. OnRowDeleted is raised only
        // when the row was actually moved to the delete buffer, and IsSuccess stays false
        // otherwise.
        var e = new DwRowChangeEventArgs(buffer.Count, DwRowAction.Delete);

        OnRowDeleting(this, e);
        // The row is moved, not discarded, so it stays available in the delete buffer.
        if (!e.IsCancel && DataSource.Buffer.Primary.MoveTo(DataSource.Buffer.Delete, row, true))
        {
            e.IsSuccess = true;
            OnRowDeleted(this, e);
        }

        return e.IsSuccess;
    }

    /// <summary>
    /// This function logically deletes the row(s) that meets the conditions defined by the specified special method.
    /// </summary>
    /// <param name="predicate">A function to evaluate each element.</param>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool DeleteRow<TModel>(Predicate<TModel> predicate)
    {
        var buffer = DataSource.Buffer.Primary;

        var e = new DwRowChangeEventArgs(buffer.Count, DwRowAction.Delete);
        OnRowDeleting(this, e);
        // Succeeds only when at least one row matched and moved. Zero matches returns false and
        // raises no Deleted event.
        if (!e.IsCancel && buffer.MoveTo(DataSource.Buffer.Delete, m => predicate((TModel)m), true) > 0)
        {
            e.IsSuccess = true;
            OnRowDeleted(this, e);
        }

        return e.IsSuccess;
    }

    #endregion

    #region Method - GetItem

    /// <summary>
    /// This function returns an Object with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>Reference to the column value.</returns>
    public object GetItem(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue(row, column, bufferType, isOriginalValue);
    }


    /// <summary>
    /// This function returns an Object with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>Reference to the column value.</returns>
    public object GetItem(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a Boolean with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A Boolean</returns>
    public bool? GetItemBoolean(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<bool?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a Boolean with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A Boolean</returns>
    public bool? GetItemBoolean(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<bool?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a DateTime with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A DateTime.</returns>
    public DateTime? GetItemDate(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        var value = GetValue<DateTime?>(row, column, bufferType, isOriginalValue);
        // Drops the time part, so a value at 14:30 comes back as midnight of the same day. A null
        // value is returned as null.
        return value is null ? value : new DateTime?(GetValue<DateTime?>(row, column, bufferType, isOriginalValue).Value.Date);
    }

    /// <summary>
    /// This function returns a DateTime with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A DateTime.</returns>
    public DateTime? GetItemDate(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        var value = GetValue<DateTime?>(row, column, bufferType, isOriginalValue);
        return value is null ? value : new DateTime?(GetValue<DateTime?>(row, column, bufferType, isOriginalValue).Value.Date);
    }

    /// <summary>
    /// This function returns a DateTime with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A DateTime.</returns>
    public DateTime? GetItemDateTime(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<DateTime?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a DateTime with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A DateTime.</returns>
    public DateTime? GetItemDateTime(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<DateTime?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a decimal with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A decimal.</returns>
    public decimal? GetItemDecimal(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<decimal?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a decimal with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A decimal.</returns>
    public decimal? GetItemDecimal(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<decimal?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a double with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A double.</returns>
    public double? GetItemNumber(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<double?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a double with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A double.</returns>
    public double? GetItemNumber(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<double?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns the current NewModified! or DataModified! property value of the column in the specified row number.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A Linq.Expressions.Expression that specifies the column to get.</param>
    /// <param name="dwbuffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <returns>A PropertyState.</returns>
    public PropertyState GetItemStatus<TModel>(int row, Expression<Func<TModel, object>> selector, DwBuffer dwbuffer = DwBuffer.Primary)
    {
        // The selector must be a plain property access. The property's name is used as the column
        // name in the buffer.
        var property = ExpressionExtensions.ExtractProperty(selector);

        var buffer = DataSource.Buffer.GetDataBuffer(dwbuffer);

        return buffer.GetPropertyState(row, property.Name);
    }

    /// <summary>
    /// This function returns a string with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A string.</returns>
    public string GetItemString(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<string>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a string with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A string.</returns>
    public string GetItemString(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<string>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a TimeSpan with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A TimeSpan.</returns>
    public TimeSpan? GetItemTime(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<TimeSpan?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns a TimeSpan with the current value of the column in the specified row number.
    /// </summary>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">Indicates the data buffer to get from.The default is DwBuffer.Primary.</param>
    /// <param name="isOriginalValue">Boolean that indicate whether the value is the original value.The default is false.</param>
    /// <returns>A TimeSpan.</returns>
    public TimeSpan? GetItemTime(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
    {
        return GetValue<TimeSpan?>(row, column, bufferType, isOriginalValue);
    }

    /// <summary>
    /// This function returns the object of a row in the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <returns>A type object for the row.</returns>
    public TModel GetModel<TModel>(int row)
    {
        return GetModel<TModel>(row, false);
    }

    /// <summary>
    /// This function returns the object of a row in the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="row">An integer that specifies the row number to get.</param>
    /// <param name="calcCompute">Indicates whether to calculate compute columns value when creating an object.The default is false.</param>
    /// <returns>A type object for the row.</returns>
    public TModel GetModel<TModel>(int row, bool calcCompute)
    {
        return DataSource.Buffer.Primary.GetModel<TModel>(row, calcCompute);
    }

    /// <summary>
    /// This function returns a IEnumerable with the current values of the column.
    /// </summary>
    /// <param name="column">A short that specifies the column number to get.</param>
    /// <param name="buffer">The buffer to get.The default is DwBuffer.Primary.</param>
    /// <returns>The IEnumerable&lt;object&gt; object(collection) for the column.</returns>
    public IEnumerable<object> GetValues(short column, DwBuffer bufferType = DwBuffer.Primary)
    {
        var buffer = DataSource.Buffer.GetDataBuffer(bufferType);
        var rows = buffer.FindRows(null, false);

        // Select is deferred, so column values are read when the result is enumerated, not when
        // this method returns.
        return rows.Select(m => m.GetValue(column));
    }

    /// <summary>
    /// This function returns a IEnumerable&lt;object&gt; with the current values of the column.
    /// </summary>
    /// <param name="column">A string that specifies the name of the column to get.</param>
    /// <param name="buffer">The buffer to get.The default is DwBuffer.Primary.</param>
    /// <returns>The IEnumerable&lt;object&gt; object(collection) for the column.</returns>
    public IEnumerable<object> GetValues(string column, DwBuffer bufferType = DwBuffer.Primary)
    {
        var buffer = DataSource.Buffer.GetDataBuffer(bufferType);
        // Column names go through CheckColumnName before lookup, like the other string-column
        // overloads.
        column = CheckColumnName(column);

        var rows = buffer.FindRows(null, false);

        return rows.Select(m => m.GetValue(column));
    }

    /// <summary>
    /// This function returns the object for a specified RowID in the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="rowid">An integer that specifies a RowID.</param>
    /// <returns>A type object for the RowID.</returns>
    public TModel GetModelByRowId<TModel>(int rowid)
    {
        return GetModelByRowId<TModel>(rowid, false);
    }

    /// <summary>
    /// This function returns the object for a specified RowID in the primary buffer.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="rowid">An integer that specifies a RowID.</param>
    /// <param name="calcCompute">Indicates whether to calculate compute columns value when creating an object.The default is false.</param>
    /// <returns>A type object for the RowID.</returns>
    public TModel GetModelByRowId<TModel>(int rowid, bool calcCompute)
    {
        return DataSource.Buffer.GetByRowID<TModel>(rowid, calcCompute);
    }

    #endregion

    #region Method - SetItem

    /// <summary>
    /// This function inserts a type object at the row position specified by Row.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="row">The row number where you want to insert the new row.</param>
    /// <param name="model">The type object of new row to add.</param>
    /// <returns>The row number of the inserted row.</returns>
    /// <exception cref="InvalidCastException">Thrown when the type of the model object defined in datawindow.</exception>
    public int InsertRow<TModel>(int row, TModel model)
    {
        // Same index rule as InsertRow(int). The returned row is the checked index used for the
        // insert.
        row = CheckRowIndex(DataSource.Buffer.Primary, row, true);
        DataSource.Buffer.Primary.Insert(row, model);

        return row;
    }

    /// <summary>
    /// This function sets the primary buffer's row value specified by Row with the model of the specified type.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="row">An integer that specifies the row number to set.</param>
    /// <param name="model">The type object of new row to set.</param>
    public void SetModel<TModel>(int row, TModel model)
    {
        ((IList)DataSource.Buffer.Primary)[row] = model;
    }

    #endregion

    #region Method - Validate Access

    /// <summary>
    /// This method sets the validation rule.
    /// </summary>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool SetValidate(short column, string rule)
    {
        // The column must exist and already carry a Validation object, because the rule is written
        // into it directly. Always returns true.
        var col = DwMeta.DataWindow.Table.FindColumnById(column);
        col.Validation.Expression = rule;

        // Re-applies the changed rule to the rows of the primary buffer. Rows in other buffers are
        // not passed here.
        DataSource.Buffer.Primary.UpdateValidate(col);

        return true;
    }

    /// <summary>
    /// This method sets the validation rule.
    /// </summary>
    /// <returns>True if it succeeds and False if an error occurs.</returns>
    public bool SetValidate(string column, string rule)
    {
        column = CheckColumnName(column);

        var col = DwMeta.DataWindow.Table.FindColumn(column);
        col.Validation.Expression = rule;

        DataSource.Buffer.Primary.UpdateValidate(col);
        return true;
    }

    #endregion

    #region Method - Group Access

    /// <summary>
    /// This function groups the rows in the primary buffer based on the specified key selector delegate method without secondary groups.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="selectorKey">A function to extract the key for each model element.</param>
    public IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(Func<TModel, object> selectorKey)
    {
        return GroupBy(selectorKey, false);
    }

    /// <summary>
    /// This function groups the rows in the primary buffer based on the specified key selector delegate method.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="selectorKey">A function to extract the key for each model element.</param>
    /// <param name="isneighbor">Adopt the way of adjacency grouping or directly grouping. The default is false(directly grouping).</param>
    public IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(Func<TModel, object> selectorKey, bool isneighbor)
    {
        var query = AsQueryable<TModel>();
        // PbGroupBy groups only neighbouring rows with equal keys, while GroupBy collects all
        // equal keys. For example, keys A, A, B, A give three groups adjacent-wise and two groups
        // directly.
        return isneighbor ? query.PbGroupBy(selectorKey, x => x) : query.GroupBy(selectorKey);
    }

    /// <summary>
    /// This function groups the rows in the primary buffer based on the GroupBy conditions specified.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="selectorKey">A comma separated list of GroupBy conditions.</param>
    public IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(string selectorKey, string sortKey = null)
    {
        // Sorts first because PbGroupBy groups adjacent rows. This sort changes the order of the
        // primary buffer itself, not only of the returned groups.
        Sort(sortKey);

        // Empty entries are dropped, so "a,,b" yields two group expressions. All of them are
        // compiled into one key delegate.
        var groups = selectorKey.Split(',', StringSplitOptions.RemoveEmptyEntries);

        var groupDel = GetGroupByDel(groups);

        // Each row's Value is cast to TModel. TModel must match the stored model type or
        // enumeration throws InvalidCastException.
        return GetRowsQueryable()
                    .PbGroupBy(x => groupDel(this, x), x => (TModel)((IDwDataRow)x).Value);
    }

    /// <summary>
    /// This function groups the rows in the primary buffer based on the GroupBy conditions specified.
    /// </summary>
    /// <param name="selectorKey">A comma separated list of GroupBy conditions.</param>
    public IEnumerable<IGrouping<object, IModelGetter>> GroupBy(string selectorKey, string sortKey = null)
    {
        Sort(sortKey);

        var groups = selectorKey.Split(',', StringSplitOptions.RemoveEmptyEntries);

        var groupDel = GetGroupByDel(groups);

        return GetRowsQueryable()
                    .PbGroupBy(row => groupDel(this, row), x => (IDwDataRow)x)
                    .Select(x => new ModelGetGrouping(x.Key, x, DwMeta));
    }

    /// <summary>
    /// This function groups the rows in the primary buffer based on the GroupBy conditions specified by the level.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    /// <param name="level">Group leveling.</param>
    public IEnumerable<IGrouping<object, TModel>> GroupBy<TModel>(int level, string sortKey = null)
    {
        Sort(sortKey);
        // The level must exist in DwMeta.Groups. FirstOrDefault returns null otherwise, and
        // reading By then fails.
        var groupDetails = DwMeta.Groups.FirstOrDefault(m => m.Level == level);
        var groupDel = GetGroupByDel(groupDetails.By.Select(x => x.Expression));

        return GetRowsQueryable()
                    .PbGroupBy(x => groupDel(this, x), x => (TModel)((IDwDataRow)x).Value);
    }

    /// <summary>
    /// This function groups the rows in the primary buffer based on the GroupBy conditions specified by the level.
    /// </summary>
    /// <param name="level">Group leveling.</param>
    public IEnumerable<IGrouping<object, IModelGetter>> GroupBy(int level, string sortKey = null)
    {
        Sort(sortKey);
        // The level must exist in DwMeta.Groups. A missing level leaves groupDetails null.
        var groupDetails = DwMeta.Groups.FirstOrDefault(m => m.Level == level);
        var groupDel = GetGroupByDel(groupDetails.By.Select(x => x.Expression));

        return GetRowsQueryable()
                    .PbGroupBy(row => groupDel(this, row), x => (IDwDataRow)x)
                    .Select(x => new ModelGetGrouping(x.Key, x, DwMeta));
    }

    /// <summary>
    /// This function groups the rows in the primary buffer based on the GroupBy conditions specified by DataWindow's Group presentation item.
    /// </summary>
    /// <typeparam name="TModel">The type of the model element to evaluate.</typeparam>
    public IEnumerable<IGrouping<object, IGroupingGetter<TModel>>> GroupBy<TModel>()
    {
        // Uses the DataWindow table sort as the base ordering for all group levels. Group-level
        // sorts are read inside Group.
        var dwSorts = ((DwSortExpression)DwMeta.DataWindow.Table.Sort).Lambdas;
        var query = GetRowsQueryable();
        return Group<TModel>(dwSorts, DwMeta.Groups, query);
    }

    /// <summary>
    /// This function groups the rows in the primary buffer based on the GroupBy conditions specified by DataWindow's Group presentation item.
    /// </summary>
    public IEnumerable<IGrouping<object, IGroupingGetter>> GroupBy()
    {
        var dwSorts = ((DwSortExpression)DwMeta.DataWindow.Table.Sort).Lambdas;
        var query = GetRowsQueryable();
        return Group(dwSorts, DwMeta.Groups, query);
    }


    #region Private

    /// <summary>
    /// Builds nested groups recursively. The first condition groups the rows and the remaining
    /// conditions are applied inside each group, one level per call, until none are left. The whole
    /// result is deferred, so delegates are evaluated again on every enumeration.
    /// </summary>
    private IEnumerable<IGrouping<object, IGroupingGetter<TModel>>> Group<TModel>(IDictionary<LambdaDelegate, DwSortOptions> dwSorts, IEnumerable<IGroupMeta> conditions, IQueryable<IDwRow> query)
    {
        // Checks the DataWindow's group list rather than the conditions passed in. Recursive calls
        // therefore never throw here, and they stop before conditions becomes empty.
        if (!DwMeta.Groups.Any())
        {
            throw new ArgumentNullException("No grouping conditions.");
        }

        var group = conditions.First();

        var gbSorts = ((DwSortExpression)group.Sort).Lambdas;
        //if group not define order,use dw
        if (gbSorts == null || gbSorts.Count < 1)
        {
            if (dwSorts?.Count > 0) query = Sort(query, dwSorts);
        }

        //if group define order , use group
        if (gbSorts?.Count > 0 && dwSorts?.Count > 0)
        {
            query = Sort(query, gbSorts);
        }

        var groupDel = GetGroupByDel(group.By.Select(x => x.Expression));

        var result = query.PbGroupBy(row => groupDel(this, row), x => (IDwDataRow)x);

        // These are the conditions for the next nesting level. With one condition the range is
        // empty, so this level yields leaf groups of rows.
        var subCondtions = conditions.ToList().GetRange(1, conditions.Count() - 1);

        return result.Select(g =>
        {
            // When both sorts apply, rows are ordered by the group sort to form groups. The rows
            // inside each group are then re-ordered by the DataWindow sort.
            var q = gbSorts?.Count > 0 && dwSorts?.Count > 0 ? Sort(g.AsQueryable(), dwSorts).Cast<IDwDataRow>() : g.AsQueryable();

            if (!subCondtions.Any())
            {
                return new WrapGrouping<TModel>(g.Key, q);
            }
            else
            {
                return new WrapGrouping<TModel>(g.Key, Group<TModel>(dwSorts, subCondtions, q));
            }
        });
    }

    /// <summary>
    /// Same recursion and sort rules as the generic Group, but leaves wrap raw data rows with the
    /// metadata, so no model type is needed.
    /// </summary>
    private IEnumerable<IGrouping<object, IGroupingGetter>> Group(IDictionary<LambdaDelegate, DwSortOptions> dwSorts, IEnumerable<IGroupMeta> conditions, IQueryable<IDwRow> query)
    {
        if (!DwMeta.Groups.Any())
        {
            throw new ArgumentNullException("No grouping conditions.");
        }

        var group = conditions.First();

        var gbSorts = ((DwSortExpression)group.Sort).Lambdas;
        //if group not define order,use dw
        if (gbSorts == null || gbSorts.Count < 1)
        {
            if (dwSorts?.Count > 0) query = Sort(query, dwSorts);
        }

        //if group define order , use group
        if (gbSorts?.Count > 0 && dwSorts?.Count > 0)
        {
            query = Sort(query, gbSorts);
        }

        var groupDel = GetGroupByDel(group.By.Select(x => x.Expression));

        var result = query.PbGroupBy(row => groupDel(this, row), x => (IDwDataRow)x);

        var subCondtions = conditions.ToList().GetRange(1, conditions.Count() - 1);

        return result.Select(g =>
        {
            var q = gbSorts?.Count > 0 && dwSorts?.Count > 0 ? Sort(g.AsQueryable(), dwSorts).Cast<IDwDataRow>() : g.AsQueryable();

            if (subCondtions.Count > 0)
            {
                var list = Group(dwSorts, subCondtions, q);
                return new WrapModelGetGrouping(g.Key, list);
            }
            else
            {
                return new WrapModelGetGrouping(g.Key, q, DwMeta);
            }
        });
    }

    /// <summary>
    /// Joins the group expressions into one expression string and compiles it, giving a single
    /// delegate that returns the composite key.
    /// </summary>
    private LambdaDelegate GetGroupByDel(IEnumerable<string> selector)
    {
        var newStr = selector.GetNewStr();
        return ((DwMeta)DwMeta).ExprManager.Eval.Compile(newStr);
    }

    /// <summary>
    /// Builds a multi-key ordering from an ordered set of sort delegates. The first entry starts
    /// the ordering and each later entry breaks ties in dictionary enumeration order, so that order
    /// is the sort priority. Callers must pass at least one entry: with none, sortQuery stays null.
    /// Both Group methods check Count &gt; 0 before calling.
    /// </summary>
    private IQueryable<IDwRow> Sort(IQueryable<IDwRow> query, IDictionary<LambdaDelegate, DwSortOptions> sorts)
    {
        IOrderedQueryable<IDwRow> sortQuery = null;

        foreach (var sort in sorts)
        {
            if (sortQuery == null)
            {
                if (sort.Value.IsIgnoreCase)
                {
                    // Each lambda captures its own foreach variable. The ordering runs later, when
                    // the query is enumerated, and still uses this entry's key delegate.
                    sortQuery = !sort.Value.IsAscending
                                    ? query.OrderByDescending(m => sort.Key(this, m))
                                    : query.OrderBy(m => sort.Key(this, m));
                }
                else
                {
                    // Case-sensitive keys are turned into strings and compared ordinally, so
                    // numbers sort as text. For example, 10 comes before 9 because '1' < '9'.
                    // Ignore-case keys compare the raw values with the default comparer instead.
                    sortQuery = !sort.Value.IsAscending
                                    ? query.OrderByDescending(m => sort.Key(this, m).ToString(), StringComparer.Ordinal)
                                    : query.OrderBy(m => sort.Key(this, m).ToString(), StringComparer.Ordinal);
                }
            }
            else
            {
                if (sort.Value.IsIgnoreCase)
                {
                    sortQuery = !sort.Value.IsAscending
                                    ? sortQuery.ThenByDescending(m => sort.Key(this, m))
                                    : sortQuery.ThenBy(m => sort.Key(this, m));
                }
                else
                {
                    sortQuery = !sort.Value.IsAscending
                                    ? sortQuery.ThenByDescending(m => sort.Key(this, m).ToString(), StringComparer.Ordinal)
                                    : sortQuery.ThenBy(m => sort.Key(this, m).ToString(), StringComparer.Ordinal);
                }
            }
        }

        return sortQuery.AsQueryable();
    }

    #endregion

    #endregion

    #region Method - GetForUpdate

    /// <summary>
    /// This function gets a row object from the specified buffer(Primary, and having an intance) for modification.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="index">The index of for the type object to be modified in the Buffer.</param>
    /// <returns>The matched object, or the default value for System.Object if not found.</returns>
    public TModel GetForUpdate<TModel>(int index)
    {
        return InternalGetForUpdate<TModel>(index);
    }

    /// <summary>
    /// This function gets a row object from the specified buffer(Primary, and having an intance) for modification.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="predicate">The type object to be modified conforms to the specified condition.</param>
    /// <returns>The matched object, or the default value for System.Object if not found.</returns>
    public TModel GetForUpdate<TModel>(Predicate<TModel> predicate)
    {
        return InternalGetForUpdate(predicate);
    }

    /// <summary>
    /// This function gets row objects from the specified buffer(Primary, and having an intance) for modification.
    /// </summary>
    /// <typeparam name="TModel">The type of the element in the collection.</typeparam>
    /// <param name="predicate">The type object to be modified conforms to the specified condition.</param>
    /// <returns>The matched object, or the default value for System.Object if not found.</returns>
    public IEnumerable<TModel> GetForUpdateList<TModel>(Predicate<TModel> predicate)
    {
        return InternalGetListForUpdate(predicate);
    }

    #endregion

    #region Method - GetReport

    /// <summary>
    /// This function gets nested report information.
    /// </summary>
    /// <param name="row">An integer that specifies the row number of the main DataStore.</param>
    /// <param name="name">A string that specifies the name of the nested report.</param>
    /// <returns>Its type is DataStore, which specifies the object for retrun.</returns>
    public IDataStore GetReport(int row, string name)
    {
        var nest = InternalGetReport(row, name);
        // Returns null when the named report could not be obtained for that row, and the nested
        // store otherwise.
        if (nest != null) return (IDataStore)nest;

        return null;
    }

    #endregion
}
