using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace DallaVo.Data
{
    /// <summary>
    /// Chooses among export strategies: an implementation reports through CanSupport whether it
    /// handles a given format and setting, and Export is only meaningful on a provider that
    /// answered true.
    /// </summary>
    internal interface IDwBufferExportProvider
    {
        /// <summary>
        /// The same isStandardFormat, format and setting triple is passed again to Export, so a
        /// provider that accepted here must accept the identical arguments there.
        /// </summary>
        bool CanSupport(bool isStandardFormat, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting);
        /// <summary>
        /// Each export flag selects its own buffer, so several buffers can go into one string.
        /// colheading is a nullable bool, so null is a third state distinct from false, and callers
        /// must not pass false to mean "use the default".
        /// </summary>
        string Export(bool isStandardFormat, bool changedOnly, bool exportPrimary, bool exportFilter, bool exportDelete, bool exportDwc, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting = null, bool? colheading = null);
        /// <summary>
        /// Single-buffer form. exportDwc defaults to false, so child data is left out unless the
        /// caller asks for it.
        /// </summary>
        string Export(bool isStandardFormat, bool changeOnly, DwBuffer bufferType, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting = null, bool exportDwc = false, bool? colheading = null);
        /// <summary>
        /// row is an index into dwBuffer, which is Primary unless another buffer is named, so the
        /// same row number can mean a different row in each buffer.
        /// </summary>
        string ExportRow(int row, RalmeLia.Data.DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary);
    }

    /// <summary>
    /// Mirrors the provider's export surface without CanSupport, so an exporter is used directly
    /// once the format is already settled.
    /// </summary>
    internal interface IDwBufferExporter
    {
        /// <summary>
        /// exportChild here fills the role that exportDwc has in the provider. Optional parameters
        /// sit in a different order than in the provider overload, so arguments must be forwarded
        /// by name rather than by position.
        /// </summary>
        string Export(bool isStandardFormat, bool changedOnly, DwBuffer dwBuffer, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting = null, bool exportChild = false, bool? colheading = null);
        /// <summary>
        /// The four buffer flags are independent. Passing all of them false asks for no buffer at
        /// all.
        /// </summary>
        string Export(bool isStandardFormat, bool changedOnly, bool exportPrimary, bool exportFilter, bool exportDelete, bool exportChild, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting = null, bool? colheading = null);
        string ExportRow(int row,
            RalmeLia.Data.DataFormat format,
            DwBuffer dwBuffer = DwBuffer.Primary);
    }

    /// <summary>
    /// Import counterpart of the export provider. CanSupport receives the raw text and whether it
    /// is a single row, so a provider can decide from the content as well as the declared format.
    /// </summary>
    internal interface IDwBufferImportProvider
    {
        /// <summary>
        /// isRow separates a whole-text import (Import) from a one-row import (ImportRow), and a
        /// provider may accept one and refuse the other.
        /// </summary>
        bool CanSupport(string raw, bool isRow, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting);
        /// <summary>
        /// dwbuffer is nullable, so null, meaning no buffer named, is distinct from every DwBuffer
        /// value, including Primary. The int result is the caller's only outcome signal.
        /// </summary>
        int Import(string raw, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting, DwBuffer? dwbuffer = null);
        /// <summary>
        /// Writes one row at index row of dwBuffer, which defaults to Primary.
        /// </summary>
        int ImportRow(string raw,
            int row,
            RalmeLia.Data.DataFormat format,
            DwBuffer dwBuffer = DwBuffer.Primary);
    }

    /// <summary>
    /// Same import surface as the provider without CanSupport, so the format must already be known
    /// to be handled.
    /// </summary>
    internal interface IDwBufferImporter
    {
        int Import(string raw, RalmeLia.Data.DataFormat format, RalmeLia.Data.DataFormatSetting setting = null, DwBuffer? dwBuffer = null);
        int ImportRow(string raw,
            int row,
            RalmeLia.Data.DataFormat format,
            DwBuffer dwBuffer = DwBuffer.Primary);
    }

    /// <summary>
    /// Looks up children and reports by name. The Try forms report absence through their bool
    /// result, while GetChild and GetReport return a nullable store.
    /// </summary>
    internal interface IDwChildWindowAccessor
    {
        /// <summary>
        /// The nullable return means a missing name may come back as null, so callers should check
        /// the result.
        /// </summary>
        IDataStoreBase? GetChild(string name);
        /// <summary>
        /// child is only meaningful when the method returns true.
        /// </summary>
        bool TryGetChild(string name, out IDataStoreBase? child);
        /// <summary>
        /// calcCompute is forwarded so that computed values are evaluated only on request. value is
        /// only meaningful when the method returns true.
        /// </summary>
        bool TryGetChildValue(string name, bool calcCompute, out object? value);
        IDataStoreBase? GetReport(string name);
    }

    /// <summary>
    /// Represents a column in the database.
    /// </summary>
    public interface IDwColumn : IDwReadOnlyColumn, IDw<IDwColumn>, IDw
    {
        /// <summary>
        /// Gets or sets the expression used for validating the column.
        /// </summary>
        IExpressionable<string>? Validation { get; set; }

        /// <summary>
        /// Gets or sets the message that should be displayed when the validation rule fails.
        /// </summary>
        IExpressionable<string>? ValidationMsg { get; set; }

        /// <summary>
        /// Gets or sets a dictionary that contains the permissible values for the column.
        /// </summary>
        IDictionary<string, string>? Values { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the column is updatable.
        /// </summary>
        bool Update { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the column is included in the update where clause.
        /// </summary>
        bool UpdateWhereClause { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the column is a key.
        /// </summary>
        bool Key { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the column is an identity column.
        /// </summary>
        bool Identity { get; set; }
    }

    /// <summary>
    /// Resolves a compute value by name for one row. index travels alongside row, so both must
    /// refer to the same row.
    /// </summary>
    internal interface IDwComputeAccessor
    {
        /// <summary>
        /// Returns false when no value can be produced, and value is then not to be relied on.
        /// calcCompute controls whether the compute is evaluated.
        /// </summary>
        bool TryGetValue(int index, string name, IDwDataRow row, bool calcCompute, out object? value);
    }

    /// <summary>
    /// Represents an interface for a data buffer in DataWindow.NET.
    /// </summary>
    internal interface IDwDataBuffer : IList, ICollection, IEnumerable, IEnumerator, IDisposable
    {
        /// <summary>
        /// Gets the index of the current buffer.
        /// </summary>
        int Index { get; }
        /// <summary>
        /// Gets the buffer type of the DwDataBuffer.
        /// </summary>
        DwBuffer BufferType { get; }
        /// <summary>
        /// Gets an enumerable collection of values of type T.
        /// </summary>
        /// <typeparam name="T">The type of values to retrieve.</typeparam>
        /// <returns>An enumerable collection of values of type T.</returns>
        IEnumerable<T> GetValues<T>();

        /// <summary>
        /// Returns the zero-based index of the specified row ID in the data buffer.
        /// </summary>
        /// <param name="rowid">The row ID to search for.</param>
        /// <returns>The zero-based index of the specified row ID in the data buffer, or -1 if the row ID is not found.</returns>
        int IndexOfRowId(int rowid);

        /// <summary>
        /// Returns the index of the specified data row in the data buffer.
        /// </summary>
        /// <param name="dwRow">The data row to search for.</param>
        /// <returns>The zero-based index of the specified data row in the data buffer, or -1 if the data row is not found.</returns>
        int IndexOf(IDwRow dwRow);

        /// <summary>
        /// Gets the row ID from the specified index in the data buffer.
        /// </summary>
        /// <param name="index">The index of the row to retrieve the ID from.</param>
        /// <returns>The row ID from the specified index.</returns>
        int GetRowIdFromIndex(int index);

        /// <summary>
        /// Finds the first index of an element that matches the conditions defined by the specified predicate.
        /// </summary>
        /// <param name="predicate">The predicate used to match elements.</param>
        /// <param name="start">The starting index of the search range. Default is -1.</param>
        /// <param name="end">The ending index of the search range. Default is -1.</param>
        /// <returns>The index of the first matching element, or -1 if no match is found.</returns>
        int FindIndex(Predicate<object> predicate, int start = -1, int end = -1);

        /// <summary>
        /// Finds the index of the last occurrence of an item that matches the specified predicate within the IDwDataBuffer.
        /// </summary>
        /// <param name="predicate">The predicate used to match items.</param>
        /// <param name="start">The starting index for the search. Default is -1, which means the search starts from the end of the buffer.</param>
        /// <param name="end">The ending index for the search. Default is -1, which means the search goes to the beginning of the buffer.</param>
        /// <returns>The index of the last occurrence of the item that matches the predicate, or -1 if no match is found.</returns>
        int FindLastIndex(Predicate<object> predicate, int start = -1, int end = -1);

        /// <summary>
        /// Adds an empty item to the data buffer.
        /// </summary>
        void AddEmpty();

        /// <summary>
        /// Adds an item to the data buffer.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <param name="isTracking">Indicates whether the item should be tracked.</param>
        /// <param name="isModified">Indicates whether the item has been modified.</param>
        void Add(object item, bool isTracking, bool isModified = true);

        /// <summary>
        /// Inserts an empty item into the <see cref="IDwDataBuffer"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the item should be inserted.</param>
        /// <param name="isTracking">A value indicating whether the item should be tracked.</param>
        /// <param name="isModified">A value indicating whether the item should be marked as modified.</param>
        void InsertEmpty(int index, bool isTracking = true, bool isModified = true);

        /// <summary>
        /// Inserts an item into the data buffer at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the item should be inserted.</param>
        /// <param name="item">The item to be inserted.</param>
        /// <param name="isTracking">Indicates whether the item should be tracked for changes.</param>
        /// <param name="isModified">Indicates whether the item has been modified since it was loaded from the data store.</param>
        void Insert(int index, object item, bool isTracking, bool isModified = true);

        /// <summary>
        /// Adds a range of items to the data buffer.
        /// </summary>
        /// <param name="items">The items to add.</param>
        /// <param name="isTracking">A value indicating whether the added items should be tracked.</param>
        /// <returns>The number of items added.</returns>
        int AddRange(IEnumerable<object> items, bool isTracking = false);

        /// <summary>
        /// Inserts a range of items into the data buffer at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the range of items.</param>
        /// <param name="items">The items to be inserted.</param>
        /// <param name="isTracking">A value indicating whether the inserted items should be tracked.</param>
        /// <returns>The number of items inserted into the data buffer.</returns>
        int InsertRange(int index, IEnumerable<object> items, bool isTracking);

        /// <summary>
        /// Determines whether the data buffer contains any element that matches the conditions defined by the specified predicate.
        /// </summary>
        /// <param name="predicate">The predicate that defines the conditions to check against the elements.</param>
        /// <returns>true if the buffer contains any elements that match the conditions defined by the specified predicate; otherwise, false.</returns>
        bool Exists(Predicate<object> predicate);

        /// <summary>
        /// Removes the element at the specified index from the data buffer.
        /// </summary>
        /// <param name="index">The index of the element to remove.</param>
        /// <returns>true if the element was successfully removed; otherwise, false.</returns>
        bool RemoveAt(int index);

        /// <summary>
        /// Removes all elements from the data buffer that match the conditions defined by the specified predicate.
        /// </summary>
        /// <param name="predicate">The predicate that defines the conditions to check against the elements.</param>
        /// <returns>The number of elements removed from the data buffer.</returns>
        int RemoveAll(Predicate<object> predicate);

        /// <summary>
        /// Retrieves the value at the specified index and property index in the data buffer.
        /// </summary>
        /// <param name="index">The index of the item in the data buffer.</param>
        /// <param name="propertyIndex">The index of the property in the item.</param>
        /// <param name="isOriginal">Indicates whether to retrieve the original value or the modified value.</param>
        /// <returns>The value at the specified index and property index.</returns>
        object? GetValue(int index, int propertyIndex, bool isOriginal = false);

        /// <summary>
        /// Sets the value of a property in the data buffer at the specified index.
        /// </summary>
        /// <param name="index">The index of the item in the data buffer.</param>
        /// <param name="propertyIndex">The index of the property to set the value for.</param>
        /// <param name="value">The value to set for the specified property.</param>
        /// <returns>True if the value was successfully set; otherwise, false.</returns>
        bool SetValue(int index, int propertyIndex, object? value);

        /// <summary>
        /// Gets the value of a specific property at the specified index in the data buffer.
        /// </summary>
        /// <param name="index">The index of the data buffer.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="isOriginal">Indicates whether to retrieve the original value or the modified value.</param>
        /// <returns>The value of the specified property.</returns>
        object? GetValue(int index, string propertyName, bool isOriginal = false);

        /// <summary>
        /// Sets the value of a specific property in the data buffer.
        /// </summary>
        /// <param name="index">The index of the item in the data buffer.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The value to set for the property.</param>
        /// <returns>True if the value was successfully set; otherwise, false.</returns>
        bool SetValue(int index, string propertyName, object? value);

        /// <summary>
        /// Retrieves a value from the data buffer at the specified index using the provided selector function.
        /// </summary>
        /// <typeparam name="TValue">The type of the value to retrieve.</typeparam>
        /// <param name="index">The index of the item in the data buffer.</param>
        /// <param name="selector">The selector function used to retrieve the value from the item.</param>
        /// <param name="isOriginal">Indicates whether to retrieve the original value or the modified value.</param>
        /// <returns>The value retrieved from the data buffer.</returns>
        TValue? GetValue<TValue>(int index, Func<object, TValue> selector, bool isOriginal = false);

        /// <summary>
        /// Gets the state of the row at the specified index.
        /// </summary>
        /// <param name="index">The index of the row.</param>
        /// <returns>The state of the row.</returns>
        RalmeLia.Data.ModelState GetRowState(int index);

        /// <summary>
        /// Gets the original state of the row at the specified index.
        /// </summary>
        /// <param name="index">The index of the row.</param>
        /// <returns>The original state of the row.</returns>
        RalmeLia.Data.ModelState GetRowOriginalState(int index);

        /// <summary>
        /// Sets the state of a row in the data buffer.
        /// </summary>
        /// <param name="index">The index of the row to set the state for.</param>
        /// <param name="state">The new state to set for the row.</param>
        /// <returns>True if the state was successfully set; otherwise, false.</returns>
        bool SetRowState(int index, RalmeLia.Data.ModelState state);

        /// <summary>
        /// Gets the state of a property in the data buffer.
        /// </summary>
        /// <param name="index">The index of the property in the data buffer.</param>
        /// <param name="propertyIndex">The index of the property within the property collection.</param>
        /// <returns>The state of the specified property.</returns>
        RalmeLia.Data.PropertyState GetPropertyState(int index, int propertyIndex);

        /// <summary>
        /// Gets the state of a property in the data buffer.
        /// </summary>
        /// <param name="index">The index of the data item in the buffer.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The state of the property.</returns>
        RalmeLia.Data.PropertyState GetPropertyState(int index, string propertyName);

        /// <summary>
        /// Sets the state of a property in the data buffer.
        /// </summary>
        /// <param name="index">The index of the data buffer.</param>
        /// <param name="propertyIndex">The index of the property.</param>
        /// <param name="state">The new state of the property.</param>
        /// <returns>True if the property state was successfully set; otherwise, false.</returns>
        bool SetPropertyState(int index, int propertyIndex, RalmeLia.Data.PropertyState state);

        /// <summary>
        /// Sets the state of a property in the data buffer.
        /// </summary>
        /// <param name="index">The index of the data item in the buffer.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="state">The new state of the property.</param>
        /// <returns>True if the property state was successfully set; otherwise, false.</returns>
        bool SetPropertyState(int index, string propertyName, RalmeLia.Data.PropertyState state);

        /// <summary>
        /// Retrieves an object of type T from the data buffer based on the specified row ID.
        /// </summary>
        /// <typeparam name="T">The type of object to retrieve.</typeparam>
        /// <param name="rowid">The row ID of the object to retrieve.</param>
        /// <param name="calcCompute">Specifies whether to calculate computed columns.</param>
        /// <returns>An object of type T.</returns>
        T? GetByRowId<T>(int rowid, bool calcCompute = false);

        /// <summary>
        /// Retrieves an object of type T from the data buffer at the specified index.
        /// </summary>
        /// <typeparam name="T">The type of the object to retrieve.</typeparam>
        /// <param name="index">The index of the object in the data buffer.</param>
        /// <param name="calcCompute">Indicates whether to calculate any computed properties.</param>
        /// <returns>An object of type T.</returns>
        T? GetModel<T>(int index, bool calcCompute = false);

        /// <summary>
        /// Searches for an item in the data buffer that matches the conditions defined by the specified predicate.
        /// </summary>
        /// <typeparam name="T">The type of the item to search for.</typeparam>
        /// <param name="predicate">The predicate that defines the conditions to match.</param>
        /// <param name="calcCompute">
        /// true to calculate the value of each item in the data buffer; otherwise, false.
        /// The default value is false.
        /// </param>
        /// <returns>
        /// The first item that matches the conditions defined by the specified predicate,
        /// or the default value of type T if no such item is found.
        /// </returns>
        T? Find<T>(Predicate<T> predicate, bool calcCompute = false);

        /// <summary>
        /// Returns the last item in the data buffer that satisfies the specified predicate.
        /// </summary>
        /// <typeparam name="T">The type of the item to search for.</typeparam>
        /// <param name="predicate">The predicate used to match items.</param>
        /// <param name="calcCompute">
        /// true to calculate the value of each item in the data buffer; otherwise, false.
        /// The default value is false.
        /// </param>
        /// <returns>The last item in the data buffer that satisfies the predicate, or the default value of type T if no such item is found.</returns>
        T? FindLast<T>(Predicate<T> predicate, bool calcCompute = false);

        /// <summary>
        /// Retrieves a list of models from the data buffer that match the specified predicate.
        /// </summary>
        /// <param name="predicate">The predicate used to filter the models.</param>
        /// <param name="calcCompute">Indicates whether to calculate the compute column names; otherwise, false.</param>
        /// <returns>The list of models that match the predicate.</returns>
        IList? GetModels(Predicate<object> predicate, bool calcCompute = false);

        /// <summary>
        /// Reverses the order of a specified range of elements in the IDwDataBuffer.
        /// </summary>
        /// <param name="index">The zero-based starting index of the range to reverse.</param>
        /// <param name="count">The number of elements to reverse.</param>
        void Reverse(int index, int count);

        /// <summary>
        /// Searches a range of elements in the IDwDataBuffer for a specific value, using a binary search algorithm.
        /// </summary>
        /// <typeparam name="TValue">The type of the value to search for.</typeparam>
        /// <param name="index">The zero-based starting index of the range to search.</param>
        /// <param name="count">The number of elements in the range to search.</param>
        /// <param name="selector">A function to extract the value to compare from each element.</param>
        /// <param name="value">The value to locate.</param>
        /// <returns>The zero-based index of item in the sorted IDwDataBuffer, if value is found; otherwise, a negative number that is the bitwise complement of the index of the next element that is larger than item or, if there is no larger element, the bitwise complement of Count.</returns>
        int BinarySearch<TValue>(int index, int count, Func<object, TValue> selector, TValue value);

        /// <summary>
        /// Retrieves the row at the specified index in the data buffer.
        /// </summary>
        /// <param name="index">The index of the row to retrieve.</param>
        /// <returns>The row at the specified index.</returns>
        IDwDataRow GetRow(int index);

        /// <summary>
        /// Finds the rows in the data buffer that match the specified predicate.
        /// </summary>
        /// <param name="predicate">The predicate used to filter the rows.</param>
        /// <param name="changedOnly">Indicates whether to include only changed rows.</param>
        /// <returns>An enumerable collection of rows that match the predicate.</returns>
        IEnumerable<IDwDataRow> FindRows(Predicate<object> predicate, bool changedOnly);

        /// <summary>
        /// Finds a range of rows in the data buffer that match the specified predicate.
        /// </summary>
        /// <param name="start">The starting index of the range to search.</param>
        /// <param name="end">The ending index of the range to search.</param>
        /// <param name="predicate">The predicate used to filter the rows.</param>
        /// <returns>An enumerable collection of rows that match the predicate within the specified range.</returns>
        IEnumerable<IDwDataRow> FindRowRange(int start, int end, Predicate<object> predicate = null);

        /// <summary>
        /// Removes the specified rows from the data buffer.
        /// </summary>
        /// <param name="items">The rows to be removed.</param>
        /// <param name="isDiscard">Indicates whether the rows should be discarded permanently.</param>
        /// <returns>The number of rows removed.</returns>
        int RemoveRow(IEnumerable<IDwDataRow> items, bool isDiscard = false);

        /// <summary>
        /// Finds all the rows in the data buffer that match the specified predicate.
        /// </summary>
        /// <param name="predicate">The predicate used to filter the rows.</param>
        /// <returns>A list of rows that match the predicate.</returns>
        IReadOnlyList<IDwDataRow> FindRows(Predicate<IDwDataRow> predicate);

        /// <summary>
        /// Moves a row from the current data buffer to a target data buffer.
        /// </summary>
        /// <param name="target">The target data buffer.</param>
        /// <param name="index">The index of the row to move.</param>
        /// <param name="isDelete">Indicates whether to delete the row after moving.</param>
        /// <returns>True if the row was successfully moved; otherwise, false.</returns>
        bool MoveTo(IDwDataBuffer target, int index, bool isDelete = false);

        /// <summary>
        /// Moves rows from the current data buffer to another data buffer.
        /// </summary>
        /// <param name="target">The target data buffer to move the rows to.</param>
        /// <param name="predicate">The predicate used to determine which rows to move. If null, all rows will be moved.</param>
        /// <param name="isDelete">Indicates whether the moved rows should be deleted from the current data buffer.</param>
        /// <returns>The number of rows that were moved.</returns>
        int MoveTo(IDwDataBuffer target, Predicate<object>? predicate = null, bool isDelete = false);

        /// <summary>
        /// Moves a range of rows from the source buffer to the target buffer.
        /// </summary>
        /// <param name="startrow">The index of the first row to move.</param>
        /// <param name="endrow">The index of the last row to move.</param>
        /// <param name="target">The target buffer to move the rows to.</param>
        /// <param name="beforerow">The index before which the rows will be inserted in the target buffer.</param>
        /// <returns>The number of rows moved.</returns>
        int MoveTo(int startrow, int endrow, IDwDataBuffer target, int beforerow);

        /// <summary>
        /// Moves the rows in the current data buffer to the target data buffer based on the specified predicate.
        /// </summary>
        /// <param name="target">The target data buffer to move the rows to.</param>
        /// <param name="predicate">The predicate used to determine which rows to move. If null, all rows will be moved.</param>
        /// <returns>The number of rows moved.</returns>
        int MoveToByRow(IDwDataBuffer target, Predicate<IDwRow>? predicate = null);

        /// <summary>
        /// Copies a range of rows from the source buffer to the target buffer.
        /// </summary>
        /// <param name="startRow">The index of the first row to copy.</param>
        /// <param name="endrow">The index of the last row to copy.</param>
        /// <param name="target">The target buffer to copy the rows to.</param>
        /// <param name="beforerow">The index in the target buffer before which the rows should be inserted.</param>
        /// <returns>The number of rows copied.</returns>
        int CopyTo(int startRow, int endrow, IDwDataBuffer target, int beforerow);

        /// <summary>
        /// Tracks changes to the specified entries in the <see cref="IDwDataBuffer"/>.
        /// </summary>
        /// <param name="entries">The entries to track.</param>
        /// <param name="buffer">The buffer used for tracking.</param>
        /// <returns>The number of rows modified during the tracking operation.</returns>
        int Track(IEnumerable<RalmeLia.Data.IModelEntry> entries, DwBuffer buffer);

        /// <summary>
        /// Tracks the specified entry in the given buffer at the given row.
        /// </summary>
        /// <param name="entry">The entry to be tracked.</param>
        /// <param name="buffer">The buffer in which the entry is tracked.</param>
        /// <param name="row">The row in which the entry is tracked.</param>
        /// <returns>A value indicating whether the entry was successfully tracked.</returns>
        int Track(RalmeLia.Data.IModelEntry entry, DwBuffer buffer, int row);

        /// <summary>
        /// Tracks changes to the specified entries in the <see cref="IDwDataBuffer"/>.
        /// </summary>
        /// <param name="entries">The entries to track.</param>
        /// <param name="buffer">The buffer used for tracking.</param>
        /// <returns>The number of rows affected by the tracking operation.</returns>
        int Track(IEnumerable<KeyValuePair<int, RalmeLia.Data.IModelEntry>> entries, DwBuffer buffer);

        /// <summary>
        /// Converts the data buffer to a queryable object.
        /// </summary>
        /// <typeparam name="T">The type of the elements in the queryable object.</typeparam>
        /// <returns>A queryable object representing the data buffer.</returns>
        IQueryable<T> AsQueryable<T>();

        /// <summary>
        /// Returns an enumerable collection of instances of the specified data store.
        /// </summary>
        /// <typeparam name="T">The type of data store.</typeparam>
        /// <returns>An enumerable collection of instances of the specified data store.</returns>
        IEnumerable<T> AsEnumerable<T>();

        /// <summary>
        /// Validates the data buffer against the specified data source.
        /// </summary>
        /// <param name="dataSource">The data source to validate against.</param>
        /// <returns>A list of validation results.</returns>
        IList<ValidationResult> Validate(IDataStoreBase dataSource);

        /// <summary>
        /// Updates the validation for the specified column.
        /// </summary>
        /// <param name="column">The column to update the validation for.</param>
        void UpdateValidate(IDwColumn column);

        /// <summary>
        /// Finds the index of the first row in the data buffer that matches the specified predicate.
        /// </summary>
        /// <param name="predicate">The predicate used to match the row.</param>
        /// <param name="start">The starting index of the search range. Default is -1, indicating the start of the buffer.</param>
        /// <param name="end">The ending index of the search range. Default is -1, indicating the end of the buffer.</param>
        /// <returns>The index of the first row that matches the predicate, or -1 if no matching row is found.</returns>
        int FindIndexByRow(Predicate<IDwRow> predicate, int start = -1, int end = -1);

        /// <summary>
        /// Adds an empty row to the data buffer.
        /// </summary>
        /// <returns>The newly added empty row.</returns>
        IDwDataRow AddEmptyRow();

        /// <summary>
        /// Copies the specified rows from the source buffer to the current data buffer.
        /// </summary>
        /// <typeparam name="TSource">The type of the source buffer.</typeparam>
        /// <param name="sources">The source rows to copy.</param>
        /// <param name="sourceAccessor">The model accessor for the source buffer.</param>
        /// <param name="beforerow">The index in the current data buffer before which the rows should be inserted.</param>
        /// <returns>The number of rows copied.</returns>
        int CopyRows<TSource>(IEnumerable<IDwDataRow> sources, RalmeLia.Data.IModelAccessor<TSource> sourceAccessor, int beforerow);
    }

    /// <summary>
    /// Owns the three row buffers. Primary, Filter and Delete are separate buffers, and a row is
    /// expected in at most one of them at a time. Disposing the factory covers the buffers it
    /// exposes.
    /// </summary>
    internal interface IDwDataBufferFactory : IDisposable
    {
        /// <summary>
        /// Visible rows, and the default target of every row API that takes a DwBuffer.
        /// </summary>
        IDwDataBuffer Primary { get; }
        /// <summary>
        /// Rows hidden by the table filter expression.
        /// </summary>
        IDwDataBuffer Filter { get; }
        /// <summary>
        /// Rows removed from Primary, kept so that deletes can still be written back.
        /// </summary>
        IDwDataBuffer Delete { get; }

        /// <summary>
        /// Metadata shared by all three buffers, so their column layout is the same.
        /// </summary>
        RalmeLia.Data.IModelMeta GetModelMeta();

        /// <summary>
        /// Counts across the change tracker, not a single buffer.
        /// </summary>
        int ModifiedCount();

        /// <summary>
        /// Looks a row up by its row id, not by its position, so the result does not depend on
        /// which buffer holds the row or where it sits.
        /// </summary>
        TModel? GetByRowID<TModel>(int rowid, bool calcCompute = false);

        /// <summary>
        /// ResetChangeTracker, ResetBuffers and ClearBuffers are three distinct operations.
        /// Resetting change tracking alone leaves the rows in place.
        /// </summary>
        void ResetChangeTracker();
        void ResetBuffers();
        void ClearBuffers();
        /// <summary>
        /// The model and tracker factories are generic per model type, so TModel must match the
        /// type the buffers were built for.
        /// </summary>
        IDwModelFactory<TModel> GetModelFactory<TModel>();

        IDwBufferChangeTracker<TModel> GetChangeTracker<TModel>();

        /// <summary>
        /// Starts tracking one entry and returns its model, or null/default when nothing is
        /// produced.
        /// </summary>
        TModel? Track<TModel>(RalmeLia.Data.IModelEntry entry);

        /// <summary>
        /// Batch form of Track, yielding one model per tracked entry.
        /// </summary>
        IEnumerable<TModel> Track<TModel>(IEnumerable<RalmeLia.Data.IModelEntry> entries);

        /// <summary>
        /// Maps a DwBuffer value onto Primary, Filter or Delete.
        /// </summary>
        IDwDataBuffer GetDataBuffer(DwBuffer dwBuffer);
    }

    /// <remarks>
    /// DataWindow Object的資料轉出介面 <br />
    ///     - 依Import形式傳出的字串資料
    /// </remarks>
    public interface IDwDataExporter
    {
        /// <summary>
        /// Exports the Primary buffer. colheading is true by default, so the column heading line is
        /// included unless false is passed.
        /// </summary>
        string Export(bool colheading = true);

        /// <summary>
        /// Convert the Primary Buffer to a string row by row.
        /// </summary>
        string Export(int startRow, int endRow, bool colheading = true);

        /// <summary>
        /// Convert the Primary Buffer to a string row by row and set the specified columns.
        /// </summary>
        string Export(int startRow, int endRow, int startColumn, int endColumn, bool colheading = true);

        /// <summary>
        /// Converts the DataWindow data content into a string.
        /// </summary>
        /// <param name="importMapping">Used to set the format during import.</param>
        string Export(RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// Converts the DataWindow data content into a string.
        /// </summary>
        /// <param name="changedOnly">Specifies whether only changed rows are exported.</param>
        /// <param name="importMapping">Used to set the format during import.</param>
        string Export(bool changedOnly, RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// changedOnly restricts the named buffer to changed rows before it is formatted.
        /// </summary>
        string Export(DwBuffer dwbuffer, bool changedOnly, RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// Each flag selects one buffer, and dwcdata adds child data. The combined output follows
        /// importMapping, which sets the format for a later import.
        /// </summary>
        string Export(bool primaryData,
                      bool filterData,
                      bool deleteData,
                      bool dwcdata,
                      RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// Whole buffer, every row and column.
        /// </summary>
        string Export(DwBuffer dwbuffer, RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// From startRow to the last row of the buffer.
        /// </summary>
        string Export(DwBuffer dwbuffer, int startRow, RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// Row range only, with all columns.
        /// </summary>
        string Export(DwBuffer dwbuffer,
                      int startRow,
                      int endRow,
                      RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// Exports from startColumn through the last column.
        /// </summary>
        string Export(DwBuffer dwbuffer,
                      int startRow,
                      int endRow,
                      int startColumn,
                      RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// Most specific form. The other Export overloads are subsets of this row and column
        /// window.
        /// </summary>
        string Export(DwBuffer dwbuffer,
                      int startRow,
                      int endRow,
                      int startColumn,
                      int endColumn,
                      RalmeLia.Data.MappingMethod importMapping);

        /// <summary>
        /// The ExportPlain overloads mirror the Export overloads but take no MappingMethod, so
        /// their output is not shaped for a specific import mapping.
        /// </summary>
        string ExportPlain();

        /// <summary>
        /// Applies changedOnly to Primary.
        /// </summary>
        string ExportPlain(bool changedOnly);

        string ExportPlain(DwBuffer dwbuffer, bool changedOnly);

        /// <summary>
        /// Same buffer selection as the mapped Export overload, in the same parameter order.
        /// </summary>
        string ExportPlain(bool primaryData,
                           bool filterData,
                           bool deleteData,
                           bool dwcdata);

        /// <summary>
        /// Whole buffer, no row or column limits.
        /// </summary>
        string ExportPlain(DwBuffer dwbuffer);

        /// <summary>
        /// From startRow to the last row of the buffer.
        /// </summary>
        string ExportPlain(DwBuffer dwbuffer, int startRow);

        /// <summary>
        /// Row range only, with all columns.
        /// </summary>
        string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow);

        /// <summary>
        /// Exports from startColumn through the last column.
        /// </summary>
        string ExportPlain(DwBuffer dwbuffer,
                           int startRow,
                           int endRow,
                           int startColumn);

        /// <summary>
        /// Most specific plain form, bounded by both a row window and a column window.
        /// </summary>
        string ExportPlain(DwBuffer dwbuffer,
                           int startRow,
                           int endRow,
                           int startColumn,
                           int endColumn);

        /// <summary>
        /// Converts the specified row into a string representation.
        /// </summary>
        /// <param name="row">The row index to export.</param>
        /// <param name="dwBuffer">The buffer to export from (default is Primary).</param>
        /// <returns>A string representation of the specified row.</returns>
        string ExportRow(int row, DwBuffer dwBuffer = DwBuffer.Primary);
    }

    /// <remarks>
    /// DataWindow Object的資料轉入介面
    /// </remarks>
    public interface IDwDataImporter
    {
        /// <summary>
        /// endRow defaults to -1, so omitting it gives a different call than passing an explicit
        /// last row. The int result is the outcome reported to the caller.
        /// </summary>
        int Import(string text, int startRow, int endRow = -1);

        /// <summary>
        /// The column window limits which columns of the text are read.
        /// </summary>
        int Import(string text, int startRow, int endRow, int startColumn, int endColumn);

        /// <summary>
        /// Imports into Primary, since no buffer is named.
        /// </summary>
        int Import(string text);

        /// <summary>
        /// Imports into the named buffer instead of Primary.
        /// </summary>
        int Import(string text, DwBuffer dwbuffer);

        /// <summary>
        /// Reads the text from startRow onward.
        /// </summary>
        int Import(string text, DwBuffer dwbuffer, int startRow);

        /// <summary>
        /// Limits the import to rows startRow through endRow of the text.
        /// </summary>
        int Import(string text, DwBuffer dwbuffer, int startRow, int endRow);

        /// <summary>
        /// Adds a starting column of the text to the row window.
        /// </summary>
        int Import(string text,
                   DwBuffer dwbuffer,
                   int startRow,
                   int endRow,
                   int startColumn);

        /// <summary>
        /// Limits both the rows and the columns of the text that are read.
        /// </summary>
        int Import(string text,
                   DwBuffer dwbuffer,
                   int startRow,
                   int endRow,
                   int startColumn,
                   int endColumn);

        /// <summary>
        /// dwStartColumn is a separate value from startColumn. startColumn picks where reading
        /// starts in the text, and dwStartColumn picks where writing starts in the target, so the
        /// two can differ.
        /// </summary>
        int Import(string text,
                   DwBuffer dwbuffer,
                   int startRow,
                   int endRow,
                   int startColumn,
                   int endColumn,
                   int dwStartColumn);

        /// <summary>
        /// The ImportByKey family is separate from Import. By its name it matches incoming rows on
        /// key columns (see IDwColumn.Key) instead of only appending.
        /// </summary>
        int ImportByKey(string text);

        /// <summary>
        /// Keyed import into the named buffer instead of Primary.
        /// </summary>
        int ImportByKey(string text, DwBuffer dwbuffer);

        /// <summary>
        /// Keyed import reading the text from startRow onward.
        /// </summary>
        int ImportByKey(string text, DwBuffer dwbuffer, int startRow);

        /// <summary>
        /// Keyed import limited to rows startRow through endRow of the text.
        /// </summary>
        int ImportByKey(string text, DwBuffer dwbuffer, int startRow, int endRow);

        /// <summary>
        /// Imports the specified string representation of a row.
        /// </summary>
        /// <param name="text">The string representation of the row.</param>
        /// <param name="row">The index of the row.</param>
        /// <param name="dwBuffer">The buffer to write the row to (default is Primary).</param>
        int ImportRow(string text, int row, DwBuffer dwBuffer = DwBuffer.Primary);
    }

    /// <summary>
    /// Extends the read formatter with data that only this model carries: child data as
    /// name-to-text pairs and rows grouped per buffer.
    /// </summary>
    internal interface IDwDataReadFormater<TModel> : RalmeLia.Data.IDataReadFormater<TModel>
    {
        /// <summary>
        /// Child data keyed by name, the same shape WriteDwChilds accepts, so a read result can be
        /// written back unchanged.
        /// </summary>
        IDictionary<string, string> GetDwChilds();
        /// <summary>
        /// Column metadata keyed by column name.
        /// </summary>
        IDictionary<string, RalmeLia.Data.MetaColumn> GetMetaColumns();
        /// <summary>
        /// Yields the entries of one buffer only, so reading every row takes one call per DwBuffer.
        /// </summary>
        IEnumerable<RalmeLia.Data.IModelEntry<TModel>> GetModelEntries(DwBuffer rowsType);
    }

    /// <summary>
    /// Mutable row. State can be set, and SetValue records which buffer the row belongs to.
    /// </summary>
    internal interface IDwDataRow : IDwRow
    {
        /// <summary>
        /// The underlying model object of the row.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Settable here but read-only on IDwRow, so only internal code can change a row's state.
        /// </summary>
        RalmeLia.Data.ModelState State { get; set; }

        /// <summary>
        /// dwBuffer is passed with every write. isTrack defaults to true, so a write is tracked
        /// unless false is passed.
        /// </summary>
        void SetValue(string name, object? value, DwBuffer dwBuffer, bool isTrack = true);
        /// <summary>
        /// Same as the name-based form, but addresses the property by index.
        /// </summary>
        void SetValue(int index, object? value, DwBuffer dwBuffer, bool isTrack = true);

        /// <summary>
        /// Compares by key rather than by reference. model may be null.
        /// </summary>
        bool EqualsByKey(object? model);
    }

    /// <summary>
    /// Supplies row ids. Reset restarts the sequence, so ids issued before a reset can repeat after
    /// it. Reset only while no rows holding old ids remain.
    /// </summary>
    internal interface IDwDataRowIdGenerator
    {
        /// <summary>
        /// Returns the next row id.
        /// </summary>
        int NewID();

        void Reset();
    }

    /// <summary>
    /// Writer counterpart of IDwDataReadFormater. Children and rows are written through separate
    /// calls, and rows are written once per buffer.
    /// </summary>
    internal interface IDwDataWriteFormater<TModel> : RalmeLia.Data.IDataWriteFormater<TModel>
    {
        /// <summary>
        /// Writes child data as name-to-text pairs.
        /// </summary>
        void WriteDwChilds(IDictionary<string, string> childs);
        /// <summary>
        /// Writes the rows of one buffer, named by rowsType.
        /// </summary>
        void WriteRows(DwBuffer rowsType, IEnumerable<RalmeLia.Data.IModelEntry<TModel>> rows);
    }

    /// <summary>
    /// Represents a Dropdown DataWindow control.
    /// </summary>
    public interface IDwDddw : IDwReadOnlyDddw, IDw<IDwDddw>, IDw
    {
        /// <summary>
        /// Gets or sets a value indicating whether editing is allowed in the Dropdown DataWindow control.
        /// </summary>
        bool AllowEdit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the horizontal scroll is automatically hidden.
        /// </summary>
        bool AutoHScroll { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the data should be automatically retrieved.
        /// </summary>
        bool AutoRetrieve { get; set; }

        /// <summary>
        /// Gets or sets the font case of the Dropdown DataWindow control.
        /// </summary>
        DwFontCase Case { get; set; }

        /// <summary>
        /// Gets or sets the name of the data column in the Dropdown DataWindow control.
        /// </summary>
        string DataColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the display column in the Dropdown DataWindow control.
        /// </summary>
        string DisplayColumn { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the horizontal scroll bar is visible.
        /// </summary>
        bool HScrollBar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the horizontal split scroll is enabled.
        /// </summary>
        bool HSplitScroll { get; set; }

        /// <summary>
        /// Gets or sets the limit of the Dropdown DataWindow control.
        /// </summary>
        short Limit { get; set; }

        /// <summary>
        /// Gets or sets the number of lines in the Dropdown DataWindow control.
        /// </summary>
        short Lines { get; set; }

        /// <summary>
        /// Gets or sets the name of the Dropdown DataWindow control.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Nil should be treated as null.
        /// </summary>
        bool NilIsNull { get; set; }

        /// <summary>
        /// Gets or sets the percentage width of the Dropdown DataWindow control.
        /// </summary>
        short PercentWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Dropdown DataWindow control is required.
        /// </summary>
        bool Required { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the list is shown in the Dropdown DataWindow control.
        /// </summary>
        bool ShowList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the border is used in the Dropdown DataWindow control.
        /// </summary>
        bool UseAsBorder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the vertical scroll bar is visible.
        /// </summary>
        bool VScrollBar { get; set; }
    }

    /// <summary>
    /// Represents an editable DB control.
    /// </summary>
    public interface IDwEdit : IDwReadOnlyEdit, IDw<IDwEdit>, IDw
    {
        /// <summary>
        /// Gets or sets a value indicating whether the horizontal scroll is automatically hidden.
        /// </summary>
        bool AutoHScroll { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the text in the control should be automatically selected.
        /// </summary>
        bool AutoSelect { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the vertical scroll is automatically hidden.
        /// </summary>
        bool AutoVScroll { get; set; }

        /// <summary>
        /// Gets or sets the case sensitivity of the text.
        /// </summary>
        DwFontCase Case { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the code table is enabled.
        /// </summary>
        bool CodeTable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is display only.
        /// </summary>
        bool DisplayOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the focus rectangle is displayed.
        /// </summary>
        bool FocusRectangle { get; set; }

        /// <summary>
        /// Gets or sets the format of the text.
        /// </summary>
        IExpressionable<string>? Format { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the horizontal scroll bar is displayed.
        /// </summary>
        bool HScrollBar { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of characters allowed in the control.
        /// </summary>
        short Limit { get; set; }

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether NIL is treated as null.
        /// </summary>
        bool NilIsNull { get; set; }

        /// <summary>
        /// Gets or sets the password character for the control.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is required.
        /// </summary>
        bool Required { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ellipsis is used for text truncation.
        /// </summary>
        bool UseEllipsis { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the code is validated.
        /// </summary>
        bool ValidateCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the vertical scroll bar is displayed.
        /// </summary>
        bool VScrollBar { get; set; }

        /// <summary>
        /// Gets or sets the style of the control.
        /// </summary>
        DwEditStyle Style { get; set; }
    }

    /// <summary>
    /// Holds one expression's text, its compiled delegate and its owner. Id is the key
    /// IDwExpressionManager.GetValue looks it up by.
    /// </summary>
    public interface IDwExpression
    {
        /// <summary>
        /// The key GetValue uses, so it must stay unique among registered expressions.
        /// </summary>
        Guid Id { get; set; }
        /// <summary>
        /// The expression text. Delegate is the compiled form of this text, so it must be
        /// recompiled when the text changes.
        /// </summary>
        string Expression { get; set; }
        /// <summary>
        /// Null until the expression has been compiled.
        /// </summary>
        RalmeLia.Expressions.LambdaDelegate? Delegate { get; set; }

        /// <summary>
        /// Lets an evaluator hand an error back to the expression instead of throwing it to the
        /// caller.
        /// </summary>
        void SetException(Exception exception);
        /// <summary>
        /// Object that owns the expression. It is read-only here.
        /// </summary>
        object? Parent { get; }
    }

    /// <summary>
    /// Parses, compiles and evaluates expression text against a data store and row.
    /// </summary>
    internal interface IDwExpressionEval : RalmeLia.Data.ICompilable
    {
        /// <summary>
        /// Parsing is separate from compiling, so a script can be inspected without building a
        /// delegate.
        /// </summary>
        RalmeLia.Expressions.ICompileScript Parse(string expression);

        /// <summary>
        /// Parses the text held by an IDwExpression.
        /// </summary>
        RalmeLia.Expressions.ICompileScript Parse(IDwExpression expression);
        /// <summary>
        /// May return null, matching the nullable IDwExpression.Delegate.
        /// </summary>
        RalmeLia.Expressions.LambdaDelegate? Compile(IDwExpression expression);

        /// <summary>
        /// Evaluates using the settings carried in options.
        /// </summary>
        object? Evaluate(RalmeLia.Expressions.EvaluateParserOptions options);

        /// <summary>
        /// Evaluates expression text against one row of source, and the row must belong to that
        /// store.
        /// </summary>
        object? Evaluate(string expression, IDataStoreBase source, IDwRow row);
    }

    /// <summary>
    /// Registry of expressions. Expressions are registered first and then resolved against an
    /// evaluator, after which their values can be read by Id.
    /// </summary>
    internal interface IDwExpressionManager
    {
        /// <summary>
        /// The evaluator that expressions are resolved with.
        /// </summary>
        IDwExpressionEval Eval { get; }

        /// <summary>
        /// Looks up a value by the Guid an expression was registered with, cast to TValue.
        /// </summary>
        TValue GetValue<TValue>(Guid id);
        /// <summary>
        /// Adds an expression to the registry, ahead of Resolve.
        /// </summary>
        void Register(IDwExpression observer);
        /// <summary>
        /// Resolves registered expressions using eval. logger is optional, and null means no
        /// logging.
        /// </summary>
        void Resolve(IDwExpressionEval eval, ILogger? logger = null);
    }

    /// <summary>
    /// Represents the metadata of a data window.
    /// </summary>
    public interface IDwMeta : IDw, ICloneable<IDwMeta>
    {
        /// <summary>
        /// CLR type of the row model described by this metadata.
        /// </summary>
        Type ModelType { get; }
        /// <summary>
        /// Nullable, so metadata can exist without a window section.
        /// </summary>
        IWindowMeta? DataWindow { get; }
        /// <summary>
        /// Each section is a named list, so members can be found through IMetaList's index or name.
        /// </summary>
        IMetaList<IGroupMeta> Groups { get; }
        /// <summary>
        /// Column metadata, looked up by position or by name.
        /// </summary>
        IMetaList<IColumnMeta> Columns { get; }
        /// <summary>
        /// Compute metadata.
        /// </summary>
        IMetaList<IComputeMeta> Computes { get; }
        /// <summary>
        /// Report metadata. IDwRow.HasReport checks for these by name.
        /// </summary>
        IMetaList<IReportMeta> Reports { get; }
        /// <summary>
        /// Table blob metadata.
        /// </summary>
        IMetaList<ITableBlobMeta> TableBlobs { get; }
        /// <summary>
        /// Ink picture metadata, built by IInkPictureMetaBuilder.
        /// </summary>
        IMetaList<IInkPictureMeta> InkPictures { get; }

        /// <summary>
        /// Data held with the metadata, as an untyped object array.
        /// </summary>
        object[] Data { get; }
    }

    /// <summary>
    /// An interface for building metadata in DataWindow.NET.
    /// </summary>
    internal interface IDwMetaBuilder
    {
        /// <summary>
        /// Fills the given metadata instance in place rather than returning a new one.
        /// </summary>
        void Build(IDwMeta dwMeta);
    }

    internal interface IDwModelBuilder
    {
        /// <summary>
        /// Fluent builder. Each call returns a builder so that settings can be chained, and a
        /// property can be picked by name or by index.
        /// </summary>
        IDwModelPropertyBuilder Property(string propetyName);
        /// <summary>
        /// Picks a property by position instead of by name.
        /// </summary>
        IDwModelPropertyBuilder Property(int index);

        /// <summary>
        /// Names the table the model is written to.
        /// </summary>
        IDwModelBuilder MappedTable(string table);

        /// <summary>
        /// Names a stored procedure.
        /// </summary>
        IDwModelBuilder Procedure(string procedure);

        /// <summary>
        /// Chooses how the update where clause is built.
        /// </summary>
        IDwModelBuilder UpdateWhereStrategy(RalmeLia.Data.UpdateWhereStrategy updateWhereStrategy);
        /// <summary>
        /// Chooses how key changes are written, taking an UpdateSqlStrategy.
        /// </summary>
        IDwModelBuilder KeyModificationStrategy(RalmeLia.Data.UpdateSqlStrategy updateSqlStrategy);
    }

    internal interface IDwModelPropertyBuilder
    {
        /// <summary>
        /// Key and NoKey, Identity and NoIdentity come in pairs, so a later call can undo an
        /// earlier one.
        /// </summary>
        IDwModelPropertyBuilder Key();

        /// <summary>
        /// Clears the key flag set by Key.
        /// </summary>
        IDwModelPropertyBuilder NoKey();

        /// <summary>
        /// Marks the property as an identity column, like IDwColumn.Identity.
        /// </summary>
        IDwModelPropertyBuilder Identity();

        /// <summary>
        /// Clears the identity flag set by Identity.
        /// </summary>
        IDwModelPropertyBuilder NoIdentity();

        /// <summary>
        /// Whether the property is written on update, like IDwColumn.Update.
        /// </summary>
        IDwModelPropertyBuilder Updatable(bool Updatable);

        /// <summary>
        /// Whether the property takes part in the update where clause, like
        /// IDwColumn.UpdateWhereClause.
        /// </summary>
        IDwModelPropertyBuilder UpdateWhereClause(bool isCondition);

        /// <summary>
        /// Maps the property to the given column name.
        /// </summary>
        IDwModelPropertyBuilder MappedColumn(string name);

        /// <summary>
        /// Sets whether the property is required.
        /// </summary>
        IDwModelPropertyBuilder Required(bool isRequired);

        /// <summary>
        /// Sets the maximum length of the property.
        /// </summary>
        IDwModelPropertyBuilder Limit(int length);
    }

    /// <summary>
    /// Represents a DataWindow node.
    /// </summary>
    /// <typeparam name="TNode">The type of the DataWindow node.</typeparam>
    public interface IDwNode<TNode> : IDw<TNode>, IDw where TNode : IDwNode<TNode>
    {
        /// <summary>
        /// Gets the node type of the DataWindow node.
        /// </summary>
        DwNodeType Node { get; }

        /// <summary>
        /// Modifies the DataWindow node using the specified syntax.
        /// </summary>
        /// <param name="syntax">The syntax used to modify the DataWindow node.</param>
        /// <returns>True if the modification is successful; otherwise, false.</returns>
        bool Modify(string syntax);
    }

    /// <summary>
    /// Adds this library's expression constructs to the policy provider. Each method builds a T,
    /// the provider's result type, from parts that are already T.
    /// </summary>
    internal interface IDwPolicyProvider<T> : RalmeLia.Expressions.IPolicyProvider<T>
    {
        /// <summary>
        /// Builds the null test for value.
        /// </summary>
        T IsNull(T value);
        
        /// <summary>
        /// level selects the group level.
        /// </summary>
        T GroupBy(int level, RalmeLia.Expressions.ParserOptions<T> options);
        /// <summary>
        /// Resolves a column by name.
        /// </summary>
        T Column(string column, RalmeLia.Expressions.ParserOptions<T> options);
        /// <summary>
        /// Conditions are tried in order as (when, then) pairs, and elseValue is the fallback when
        /// none applies.
        /// </summary>
        T Case(IEnumerable<(T when, T then)> whens, T elseValue);
        /// <summary>
        /// isNot turns the test into NOT IN.
        /// </summary>
        T In(T factor, T values, bool isNot, RalmeLia.Expressions.ParserOptions<T> options);
        /// <summary>
        /// escape is passed as a T, like pattern. isNot turns the test into NOT LIKE.
        /// </summary>
        T Like(T factor, T pattern, T escape, bool isNot, RalmeLia.Expressions.ParserOptions<T> options);
        /// <summary>
        /// The range runs from andLeft to andRight. isNot turns the test into NOT BETWEEN.
        /// </summary>
        T Between(T factor, T andLeft, T andRight, bool isNot, RalmeLia.Expressions.ParserOptions<T> options);
    }
    
    /// <summary>
    /// Read-only view of one update argument. Source says where its value comes from: a column, a
    /// compute, or an expression.
    /// </summary>
    public interface IDwReadOnlyArgument
    {
        /// <summary>
        /// Decides which of ColumnName, ComputeName or Expression supplies the value.
        /// </summary>
        DwArgumentSource Source { get; }
        /// <summary>
        /// Name of the argument.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Column that supplies the value.
        /// </summary>
        string ColumnName { get; }
        /// <summary>
        /// Compute that supplies the value.
        /// </summary>
        string ComputeName { get; }
        /// <summary>
        /// Uses the column's original value rather than the current one, as in the isOriginal flag
        /// of the buffer getters.
        /// </summary>
        bool UseOriginal { get; }
        /// <summary>
        /// Null when no expression supplies the value.
        /// </summary>
        IReadOnlyExpressionable<object>? Expression { get; }
        /// <summary>
        /// ParameterDirection from System.Data, so an argument can also be output or return.
        /// </summary>
        ParameterDirection Direction { get; }
    }

    /// <summary>
    /// Represents a read-only interface for accessing DwColumn properties.
    /// </summary>
    public interface IDwReadOnlyColumn : IDw
    {
        /// <summary>
        /// Gets the ID of the column.
        /// </summary>
        short ID { get; }
    
        /// <summary>
        /// Gets the type of the column.
        /// </summary>
        string Type { get; }
        
        /// <summary>
        /// Gets CLR Type
        /// </summary>
        Type ClrType { get; }
    
        /// <summary>
        /// Gets the length of the column.
        /// </summary>
        int Length { get; }
    
        /// <summary>
        /// Gets a value indicating whether the column is updatable.
        /// </summary>
        bool Update { get; }
    
        /// <summary>
        /// Gets a value indicating whether the column is included in the update where clause.
        /// </summary>
        bool UpdateWhereClause { get; }
    
        /// <summary>
        /// Gets a value indicating whether the column is a key.
        /// </summary>
        bool Key { get; }
    
        /// <summary>
        /// Gets a value indicating whether the column is an identity column.
        /// </summary>
        bool Identity { get; }
    
        /// <summary>
        /// Gets the name of the column associated with the metadata.
        /// </summary>
        string DbName { get; }
        
        /// <summary>
        /// Gets TableSchema of the column.
        /// </summary>
        string TableSchema { get; }
        
        /// <summary>
        /// Gets the name of the table associated with the metadata.
        /// </summary>
        string TableName { get; }
        
        /// <summary>
        /// Gets the alias of the table to which this column belongs.
        /// </summary>
        string TableAlias { get; }
        
        /// <summary>
        /// Gets the name of the column associated with the metadata.
        /// 如果同名欄位需要加Alias, SELECT T1.A ColumnName_Alias, T1.B ColumnName
        /// </summary>
        string ColumnName { get; }
        
        /// <summary>
        /// Gets the initial value of the column.
        /// </summary>
        object Initial { get; }
        
        /// <summary>
        /// Gets the expression used for validating the column.
        /// </summary>
        IReadOnlyExpressionable<string> Validation { get; }
        
        /// <summary>
        /// Gets the message that should be displayed when the validation rule fails.
        /// </summary>
        IReadOnlyExpressionable<string> ValidationMsg { get; }
    
        /// <summary>
        /// Gets a dictionary that contains the permissible values for the column.
        /// </summary>
        IReadOnlyDictionary<string, string> Values { get; }
        
        /// <summary>
        /// Gets a value indicating whether the column is a computed column.
        /// </summary>
        bool IsSqlCompute { get; }

        /// <summary>
        /// Gets the expression of property.
        /// </summary>
        string SqlColumn { get; }

        /// <summary>
        /// Gets as Alias for SELECT statement
        /// </summary>
        string ColumnAlias { get; set; }
    }

    /// <summary>
    /// Provides read-only access to the properties of a DwDddw control.
    /// </summary>
    public interface IDwReadOnlyDddw
    {
        /// <summary>
        /// Gets a value indicating whether editing is allowed.
        /// </summary>
        bool AllowEdit { get; }

        /// <summary>
        /// Gets a value indicating whether horizontal scrolling is automatic.
        /// </summary>
        bool AutoHScroll { get; }

        /// <summary>
        /// Gets a value indicating whether automatic retrieval is enabled.
        /// </summary>
        bool AutoRetrieve { get; }

        /// <summary>
        /// Gets the case sensitivity of text in the control.
        /// </summary>
        DwFontCase Case { get; }

        /// <summary>
        /// Gets the name of the data column.
        /// </summary>
        string DataColumn { get; }

        /// <summary>
        /// Gets the name of the display column.
        /// </summary>
        string DisplayColumn { get; }

        /// <summary>
        /// Gets a value indicating whether the horizontal scroll bar is visible.
        /// </summary>
        bool HScrollBar { get; }

        /// <summary>
        /// Gets a value indicating whether the horizontal split scroll is enabled.
        /// </summary>
        bool HSplitScroll { get; }

        /// <summary>
        /// Gets the maximum number of characters allowed in the control.
        /// </summary>
        short Limit { get; }

        /// <summary>
        /// Gets the number of lines in the control.
        /// </summary>
        short Lines { get; }

        /// <summary>
        /// Gets the name of the control.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether NIL is treated as null.
        /// </summary>
        bool NilIsNull { get; }

        /// <summary>
        /// Gets the percentage width of the control.
        /// </summary>
        short PercentWidth { get; }

        /// <summary>
        /// Gets a value indicating whether the control is required.
        /// </summary>
        bool Required { get; }

        /// <summary>
        /// Gets a value indicating whether the list is shown in the control.
        /// </summary>
        bool ShowList { get; }

        /// <summary>
        /// Gets a value indicating whether the border is used as a separator.
        /// </summary>
        bool UseAsBorder { get; }

        /// <summary>
        /// Gets a value indicating whether the vertical scroll bar is visible.
        /// </summary>
        bool VScrollBar { get; }
    }

    /// <summary>
    /// Provides read-only access to the properties of a database edit control.
    /// </summary>
    public interface IDwReadOnlyEdit
    {
        /// <summary>
        /// Gets a value indicating whether the horizontal scroll is automatically hidden.
        /// </summary>
        bool AutoHScroll { get; }

        /// <summary>
        /// Gets a value indicating whether the text should be automatically selected when the control gets focus.
        /// </summary>
        bool AutoSelect { get; }

        /// <summary>
        /// Gets a value indicating whether the vertical scroll bar should be automatically hidden.
        /// </summary>
        bool AutoVScroll { get; }

        /// <summary>
        /// Gets the case sensitivity of the text in the control.
        /// </summary>
        DwFontCase Case { get; }

        /// <summary>
        /// Gets a value indicating whether the code table is enabled.
        /// </summary>
        bool CodeTable { get; }

        /// <summary>
        /// Gets a value indicating whether the control is display-only.
        /// </summary>
        bool DisplayOnly { get; }

        /// <summary>
        /// Gets a value indicating whether a focus rectangle should be displayed when the control has focus.
        /// </summary>
        bool FocusRectangle { get; }

        /// <summary>
        /// Gets the format expression used to format the text in the control.
        /// </summary>
        IReadOnlyExpressionable<string>? Format { get; }

        /// <summary>
        /// Gets a value indicating whether the horizontal scroll bar should be displayed.
        /// </summary>
        bool HScrollBar { get; }

        /// <summary>
        /// Gets the maximum number of characters allowed in the control.
        /// </summary>
        short Limit { get; }

        /// <summary>
        /// Gets the name of the control.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether NIL values should be treated as null.
        /// </summary>
        bool NilIsNull { get; }

        /// <summary>
        /// Gets the password character used to mask the text in the control.
        /// </summary>
        string Password { get; }

        /// <summary>
        /// Gets a value indicating whether the control is required.
        /// </summary>
        bool Required { get; }

        /// <summary>
        /// Gets the style of the control.
        /// </summary>
        DwEditStyle Style { get; }

        /// <summary>
        /// Gets a value indicating whether an ellipsis should be used for text that doesn't fit in the control.
        /// </summary>
        bool UseEllipsis { get; }

        /// <summary>
        /// Gets a value indicating whether the code in the control should be validated.
        /// </summary>
        bool ValidateCode { get; }

        /// <summary>
        /// Gets a value indicating whether the vertical scroll bar should be displayed.
        /// </summary>
        bool VScrollBar { get; }
    }

    /// <summary>
    /// Represents a read-only interface for retrieving data.
    /// </summary>
    public interface IDwReadOnlyRetrieve
    {
        /// <summary>
        /// Gets a value indicating whether the retrieval is performed as needed.
        /// </summary>
        bool AsNeeded { get; }
    }

    /// <summary>
    /// Represents a read-only interface for an IDwTable.
    /// </summary>
    public interface IDwReadOnlyTable
    {
        /// <summary>
        /// Both lookups return null when nothing matches.
        /// </summary>
        IDwColumn? FindColumn(string name);
        /// <summary>
        /// Looks a column up by its id rather than its name.
        /// </summary>
        IDwColumn? FindColumnById(int id);

        /// <summary>
        /// Argument names mapped to their CLR types, filled through IDwTable.AddArgument.
        /// </summary>
        IReadOnlyDictionary<string, Type> Arguments { get; }
        
        /// <summary>
        /// Gets the deletion update for the table.
        /// </summary>
        IDwReadOnlyUpdate Delete { get; }

        /// <summary>
        /// Gets the filter expression for the IDwReadOnlyTable.
        /// </summary>
        IReadOnlyExpressionable<string> Filter { get; }

        /// <summary>
        /// Gets the insert update for the table.
        /// </summary>
        IDwReadOnlyUpdate Insert { get; }

        /// <summary>
        /// Gets the stored procedure name.
        /// </summary>
        string Procedure { get; }

        /// <summary>
        /// Gets the select attribute of the IDwReadOnlyTable.
        /// </summary>
        string SelectAttribute { get; }

        /// <summary>
        /// Gets the sort expression for the table.
        /// </summary>
        IReadOnlyExpressionable<string> Sort { get; }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        IDwReadOnlyUpdate Update { get; }

        /// <summary>
        /// Gets a value indicating whether the update key should be performed in place.
        /// </summary>
        bool UpdateKeyInPlace { get; }

        /// <summary>
        /// Gets the name of the table to update.
        /// </summary>
        string UpdateTable { get; }

        /// <summary>
        /// Gets the update criteria for the table.
        /// </summary>
        DwUpdateWhere UpdateWhere { get; }

        /// <summary>
        /// Gets a collection of read-only database columns of IDwReadOnlyTable.
        /// </summary>
        IReadOnlyList<IDwReadOnlyColumn> Columns { get; }
    }

    /// <summary>
    /// Represents a read-only interface for performing update operations.
    /// </summary>
    public interface IDwReadOnlyUpdate
    {
        /// <summary>
        /// Gets the update method.
        /// </summary>
        string Method { get; }
        
        /// <summary>
        /// Gets a value indicating whether the update is a procedure.
        /// </summary>
        bool IsProcedure { get; }
        
        /// <summary>
        /// Gets a read-only list of arguments for the update operation.
        /// </summary>
        IReadOnlyList<IDwReadOnlyArgument> Arguments { get; }
    }

    /// <summary>
    /// Represents a retrieve operation in the DataWindow.NET library.
    /// </summary>
    public interface IDwRetrieve : IDwReadOnlyRetrieve, IDw<IDwRetrieve>, IDw
    {
        /// <summary>
        /// Gets or sets a value indicating whether the retrieval operation should be performed as needed.
        /// </summary>
        bool AsNeeded { get; set; }
    }

    /// <summary>
    /// Represents a row in the data window.
    /// </summary>
    public interface IDwRow
    {
        /// <summary>
        /// Gets the ID of the row.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the state of the data row.
        /// </summary>
        RalmeLia.Data.ModelState State { get; }

        /// <summary>
        /// Determines whether the data row has a property with the specified name.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>True if the data row has the specified property; otherwise, false.</returns>
        bool HasProperty(string name);

        /// <summary>
        /// Determines whether the specified compute exists in the data row.
        /// </summary>
        /// <param name="name">The name of the compute.</param>
        /// <returns>True if the compute exists; otherwise, false.</returns>
        bool HasCompute(string name);

        /// <summary>
        /// Determines whether the specified report exists in the data row.
        /// </summary>
        /// <param name="name">The name of the report.</param>
        /// <returns>True if the report exists; otherwise, false.</returns>
        bool HasReport(string name);

        /// <summary>
        /// Gets the value of the property if the property is null then try compute.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>The value of the property.</returns>
        object? GetValue(string name);

        /// <summary>
        /// Gets the value of the property by its index if the property is null then try compute.
        /// </summary>
        /// <param name="index">The index of the property.</param>
        /// <returns>The value of the property.</returns>
        object? GetValue(int index);
    }

    /// <summary>
    /// Builds in place, returning nothing.
    /// </summary>
    internal interface IDwSelectBuilder
    {
        void Build();
    }

    /// <summary>
    /// Settings for the SQL schema cache.
    /// </summary>
    public interface IDwSqlSchemaCache
    {
        /// <summary>
        /// Marked obsolete with error false, so using it compiles with a warning, and it is hidden
        /// from editor completion. It stays for source compatibility.
        /// </summary>
        [Obsolete("The property is deprecated.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        long CacheMemoryLimitMegabytes { get; set; }

        /// <summary>
        /// Obsolete and hidden in the same way as CacheMemoryLimitMegabytes.
        /// </summary>
        [Obsolete("The property is deprecated.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        long PhysicalMemoryLimitPercentage { get; set; }

        /// <summary>
        /// Sliding expiration for cached items. The unit is not fixed by this interface, so check
        /// the implementation before changing it.
        /// </summary>
        long ItemSlidingExpiration { get; set; }
    }

    /// <summary>
    /// Exports rows in the standard format, with no format or setting arguments.
    /// </summary>
    internal interface IDwStandardRowExporter
    {
        /// <summary>
        /// Exports the given buffer.
        /// </summary>
        string Export(DwBuffer dwBuffer);
        /// <summary>
        /// Plain export with no buffer named.
        /// </summary>
        string ExportPlain();
        /// <summary>
        /// Plain export of the given buffer.
        /// </summary>
        string ExportPlain(DwBuffer dwBuffer);
        /// <summary>
        /// Applies changedOnly without naming a buffer.
        /// </summary>
        string ExportPlain(bool changedOnly);
        /// <summary>
        /// Buffer flags in the same order as the other combined exports, plus a flag for child
        /// data.
        /// </summary>
        string ExportPlain(bool changeddOnly,
                           bool exportPrimary,
                           bool exportFilter,
                           bool exportDelete,
                           bool exportDwc);
    }

    /// <summary>
    /// Standard-format import. The overload without a mapping lets the implementation choose the
    /// mapping.
    /// </summary>
    internal interface IDwStandardRowImporter
    {
        /// <summary>
        /// Imports into the given buffer.
        /// </summary>
        int Import(string raw,
            DwBuffer dwBuffer);

        /// <summary>
        /// Imports with an explicit MappingMethod, matching the one used on export.
        /// </summary>
        int Import(string raw,
            DwBuffer dwBuffer,
            RalmeLia.Data.MappingMethod mappingMethod);
    }

    /// <summary>
    /// Model that knows which buffer it currently sits in.
    /// </summary>
    internal interface IDwStatefulModel
    {
        /// <summary>
        /// Kept in step with the buffer holding the model through UpdateDwBuffer.
        /// </summary>
        DwBuffer DwBuffer { get; }
        /// <summary>
        /// Sets the model's state when it leaves the Delete buffer. dwBuffer is the buffer it moves
        /// into.
        /// </summary>
        void ChangeModelStateFromDelete(RalmeLia.Data.ModelState modelState, DwBuffer dwBuffer);
        /// <summary>
        /// Must be called when the model moves between buffers, or DwBuffer reports a stale buffer.
        /// </summary>
        void UpdateDwBuffer(DwBuffer dwBuffer);
    }

    /// <summary>
    /// Represents a table in the database.
    /// </summary>
    public interface IDwTable : IDwReadOnlyTable, IDwNode<IDwTable>, IDw<IDwTable>, IDw
    {
        /// <summary>
        /// Gets or sets the IDwUpdate object used for deleting records in the table.
        /// </summary>
        IDwUpdate Delete { get; set; }

        /// <summary>
        /// Gets or sets the filter expression for the rows in the table.
        /// </summary>
        IExpressionable<string>? Filter { get; set; }

        /// <summary>
        /// Gets or sets the IDwUpdate object used for inserting new records into the table.
        /// </summary>
        new IDwUpdate Insert { get; set; }

        /// <summary>
        /// Gets or sets the name of the stored procedure to be executed.
        /// </summary>
        string Procedure { get; set; }

        /// <summary>
        /// Gets or sets the sort expression for the table.
        /// </summary>
        IExpressionable<string>? Sort { get; set; }

        /// <summary>
        /// Gets or sets the IDwUpdate object used for updating records in the table.
        /// </summary>
        new IDwUpdate Update { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the update operation should be performed in-place.
        /// </summary>
        bool UpdateKeyInPlace { get; set; }

        /// <summary>
        /// Gets or sets the name of the table to be updated.
        /// </summary>
        string UpdateTable { get; set; }

        /// <summary>
        /// Gets or sets the where clause for updating the table.
        /// </summary>
        DwUpdateWhere UpdateWhere { get; set; }

        /// <summary>
        /// Gets the collection of database columns.
        /// </summary>
        new IReadOnlyList<IDwColumn> Columns { get; }

        /// <summary>
        /// Adds an argument to the IDwTable object.
        /// </summary>
        /// <param name="name">The name of the argument.</param>
        /// <param name="dataType">The data type of the argument.</param>
        void AddArgument(string name, Type dataType);

        /// <summary>
        /// Clears all the arguments in the IDwTable object.
        /// </summary>
        void ClearArguments();
    }

    /// <summary>
    /// Produces text from metadata plus a template string.
    /// </summary>
    public interface IDwTemplateConverter
    {
        /// <summary>
        /// Fills dwTemplate from dwMeta and returns the result.
        /// </summary>
        string Convert(IDwMeta dwMeta, string dwTemplate);
    }

    /// <summary>
    /// Represents an update operation.
    /// </summary>
    public interface IDwUpdate : IDwReadOnlyUpdate, IDw<IDwUpdate>, IDw
    {
        /// <summary>
        /// Gets or sets the method used for updating.
        /// </summary>
        new string Method { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the update operation is a procedure.
        /// </summary>
        new bool IsProcedure { get; set; }

        /// <summary>
        /// Gets or sets the list of arguments for the update operation.
        /// </summary>
        new List<IDwArgument> Arguments { get; set; }
    }

    /// <summary>
    /// A template is selected by the name in UseTemplate from Templates.
    /// </summary>
    public interface IExportItemMeta<TNode> : IDw<TNode>, IDw where TNode : IDw<TNode>, IDwo
    {
        /// <summary>
        /// Should name a key of Templates.
        /// </summary>
        string UseTemplate { get; set; }

        // order scope
        IDictionary<string, string> Templates { get; }
    }

    /// <summary>
    /// Represents the metadata for exporting data in a specific format.
    /// </summary>
    public interface IExportMeta : IDw<IExportMeta>, IDw
    {
        /// <summary>
        /// XML export settings.
        /// </summary>
        IExportXmlMeta Xml { get; }
    }

    /// <summary>
    /// Represents an interface for an expression that can be evaluated.
    /// </summary>
    /// <typeparam name="TValue">The type of the expression value.</typeparam>
    public interface IExpressionable<TValue> : IReadOnlyExpressionable<TValue>, IDw<IExpressionable<TValue>>, IDw
    {
        /// <summary>
        /// Gets or sets the expression associated with this instance.
        /// </summary>
        new string? Expression { get; set; }

        /// <summary>
        /// Gets or sets the value of the expression.
        /// </summary>
        new TValue? Value { get; set; }
    }

    /// <summary>
    /// Represents metadata for a specific group.
    /// </summary>
    public interface IGroupMeta : IDw<IGroupMeta>, IDw, IReadOnlyDwoElement
    {
        /// <summary>
        /// Gets the level of the group.
        /// </summary>
        short Level { get; }

        /// <summary>
        /// Gets or sets the list of expressions used for grouping.
        /// </summary>
        new List<IExpressionable<object?>> By { get; set; }

        /// <summary>
        /// Gets or sets the sort expression for the group.
        /// </summary>
        new IExpressionable<string>? Sort { get; set; }
    }

    /// <summary>
    /// An interface for building group metadata in DataWindow.NET.
    /// </summary>
    internal interface IGroupMetaBuilder
    {
        /// <summary>
        /// Adds groups to the given list in place.
        /// </summary>
        void Build(IMetaList<IGroupMeta> groups);
    }

    /// <summary>
    /// One group: the Begins and Ends values around the row getters in Values.
    /// </summary>
    public interface IGroupSet
    {
        /// <summary>
        /// Values that open the group.
        /// </summary>
        IEnumerable<object?> Begins { get; }
        /// <summary>
        /// One getter per row of the group.
        /// </summary>
        IEnumerable<IModelGetter> Values { get; }
        /// <summary>
        /// Values that close the group.
        /// </summary>
        IEnumerable<object?> Ends { get; }
    }

    /// <summary>
    /// A node in a group tree. IsGroup separates group nodes from row nodes, and the children are
    /// nodes of the same type.
    /// </summary>
    public interface IGroupingGetter : IModelGetter, IGrouping<object?, IGroupingGetter>
    {
        /// <summary>
        /// True for group nodes, false for row nodes.
        /// </summary>
        bool IsGroup { get; }
    }

    /// <summary>
    /// Represents a generic grouping getter for models.
    /// </summary>
    /// <typeparam name="TModel">The type of the model.</typeparam>
    public interface IGroupingGetter<out TModel> : IGrouping<object?, IGroupingGetter<TModel>>
    {
        /// <summary>
        /// Group node when true, row node when false.
        /// </summary>
        bool IsGroup { get; }

        /// <summary>
        /// The row's model. TModel is covariant, so a getter of a derived model can be used as one
        /// of a base model.
        /// </summary>
        TModel Value { get; }
    }

    /// <summary>
    /// Nested group key. Parents links to the enclosing level's key, and it is null when HasParents
    /// is false.
    /// </summary>
    public interface IGroupingKey
    {
        /// <summary>
        /// Key value at this level.
        /// </summary>
        object? Value { get; }
        /// <summary>
        /// False at the top level.
        /// </summary>
        bool HasParents { get; }
        /// <summary>
        /// Null when HasParents is false.
        /// </summary>
        IGroupingKey? Parents { get; }
    }
    
    /// <summary>
    /// Import settings. Only the XML part is exposed.
    /// </summary>
    public interface IImportMeta : IDw<IImportMeta>, IDw
    {
        /// <summary>
        /// XML import settings.
        /// </summary>
        IImportXmlMeta Xml { get; }
    }

    /// <summary>
    /// Represents a DataWindow Object (DWO) that is an Import XML node.
    /// </summary>
    public interface IImportXmlMeta : IDw<IImportXmlMeta>, IDw
    {
        /// <summary>
        /// Names the XML template used for import.
        /// </summary>
        string UseTemplate { get; set; }
    }

    /// <summary>
    /// Represents the metadata for a DataWindow Object (DWO) that contains an Ink Picture.
    /// </summary>
    public interface IInkPictureMeta : IDw<IInkPictureMeta>, IDw, IReadOnlyDwoElement
    {
        /// <summary>
        /// Gets the name of the table associated with the Ink Picture.
        /// </summary>
        string Table { get; }

        /// <summary>
        /// Gets the key clause associated with the Ink Picture.
        /// </summary>
        string KeyClause { get; }

        /// <summary>
        /// Gets the name of the column associated with the Ink Picture.
        /// </summary>
        string Column { get; }

        /// <summary>
        /// Gets the background image of the Ink Picture.
        /// </summary>
        string BackImage { get; }
    }

    /// <summary>
    /// An interface for building metadata for DataWindow.NET InkPicture controls.
    /// </summary>
    internal interface IInkPictureMetaBuilder
    {
        /// <summary>
        /// Builds from property metadata and returns nothing, so the result is kept inside the
        /// implementation.
        /// </summary>
        void Build(IReadOnlyList<RalmeLia.Data.IPropertyMeta> properties);
    }

    /// <summary>
    /// Getter for a flattened group tree. NodeType and Level place each node, and Key holds the
    /// group value.
    /// </summary>
    public interface ILinearGetter : IModelGetter
    {
        /// <summary>
        /// Which kind of node this is.
        /// </summary>
        LinearGetterType NodeType { get; }
        /// <summary>
        /// Group value of the node.
        /// </summary>
        object? Key { get; }
        /// <summary>
        /// Nesting depth of the node.
        /// </summary>
        int Level { get; }
    }

    /// <summary>
    /// Represents a list of meta objects.
    /// </summary>
    /// <typeparam name="TDwo">The type of meta objects in the list.</typeparam>
    public interface IMetaList<TDwo> : IEnumerable<TDwo>
    {
        /// <summary>
        /// Gets the count of meta objects in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets or sets the meta object at the specified index.
        /// </summary>
        /// <param name="index">The index of the meta object.</param>
        /// <returns>The meta object at the specified index.</returns>
        TDwo this[int index] { get; set; }

        /// <summary>
        /// Gets or sets the meta object with the specified name.
        /// </summary>
        /// <param name="name">The name of the meta object.</param>
        /// <returns>The meta object with the specified name.</returns>
        TDwo this[string name] { get; set; }

        /// <summary>
        /// Finds the first meta object with the specified name in the list.
        /// </summary>
        /// <param name="name">The name of the meta object.</param>
        /// <returns>The first meta object with the specified name, or null if not found.</returns>
        TDwo? Find(string name);

        /// <summary>
        /// Determines whether a meta object with the specified name exists in the list.
        /// </summary>
        /// <param name="name">The name of the meta object.</param>
        /// <returns>True if a meta object with the specified name exists, false otherwise.</returns>
        bool Exists(string name);

        /// <summary>
        /// Adds a meta object to the list.
        /// </summary>
        /// <param name="item">The meta object to add.</param>
        void Add(TDwo item);

        /// <summary>
        /// Removes the meta object with the specified name from the list.
        /// </summary>
        /// <param name="name">The name of the meta object.</param>
        /// <returns>True if the meta object was successfully removed, false otherwise.</returns>
        bool Remove(string name);
    }

    /// <summary>
    /// Represents an interface for getting model data.
    /// </summary>
    public interface IModelGetter
    {
        /// <summary>
        /// Row id of the row read, not its position in a buffer.
        /// </summary>
        int RowId { get; }

        /// <summary>
        /// The row's model object.
        /// </summary>
        object? Value { get; }

        /// <summary>
        /// Every getter reads by column number (short) or by column name. isOriginalValue reads the
        /// value before changes. The typed forms return null when no value is available.
        /// </summary>
        TValue? GetItem<TValue>(short column, bool isOriginalValue = false);
        /// <summary>
        /// Same as the short form, reading by column name.
        /// </summary>
        TValue? GetItem<TValue>(string column, bool isOriginalValue = false);

        /// <summary>
        /// Untyped read by column number.
        /// </summary>
        object? GetItem(short column, bool isOriginalValue = false);
        /// <summary>
        /// Untyped read by column name.
        /// </summary>
        object? GetItem(string column, bool isOriginalValue = false);
        /// <summary>
        /// GetItemTime returns a TimeSpan, GetItemDate and GetItemDateTime return a DateTime. Pick
        /// the one that matches the column's type.
        /// </summary>
        TimeSpan? GetItemTime(short column, bool isOriginalValue = false);
        /// <summary>
        /// Time read by column name.
        /// </summary>
        TimeSpan? GetItemTime(string column, bool isOriginalValue = false);
        /// <summary>
        /// Date read by column number.
        /// </summary>
        DateTime? GetItemDate(short column, bool isOriginalValue = false);
        /// <summary>
        /// Date read by column name.
        /// </summary>
        DateTime? GetItemDate(string column, bool isOriginalValue = false);
        /// <summary>
        /// Date and time read by column number.
        /// </summary>
        DateTime? GetItemDateTime(short column, bool isOriginalValue = false);
        /// <summary>
        /// Date and time read by column name.
        /// </summary>
        DateTime? GetItemDateTime(string column, bool isOriginalValue = false);
        /// <summary>
        /// GetItemDecimal returns decimal and GetItemNumber returns double, so choose by the
        /// precision the caller needs.
        /// </summary>
        decimal? GetItemDecimal(short column, bool isOriginalValue = false);
        /// <summary>
        /// Decimal read by column name.
        /// </summary>
        decimal? GetItemDecimal(string column, bool isOriginalValue = false);
        /// <summary>
        /// Number read as double by column number.
        /// </summary>
        double? GetItemNumber(short column, bool isOriginalValue = false);
        /// <summary>
        /// Number read as double by column name.
        /// </summary>
        double? GetItemNumber(string column, bool isOriginalValue = false);
        /// <summary>
        /// String read by column number.
        /// </summary>
        string? GetItemString(short column, bool isOriginalValue = false);
        /// <summary>
        /// String read by column name.
        /// </summary>
        string? GetItemString(string column, bool isOriginalValue = false);
        /// <summary>
        /// Boolean read by column number.
        /// </summary>
        bool? GetItemBoolean(short column, bool isOriginalValue = false);
        /// <summary>
        /// Boolean read by column name.
        /// </summary>
        bool? GetItemBoolean(string column, bool isOriginalValue = false);
    }
}
