/*
 * Declares the members shared by the typed and untyped data stores: retrieval, paged retrieval,
 * reselect and update in sync and async forms, and cell and row state addressed by buffer. It also
 * covers row copy, move and discard, validation, SQL text, import and export, templates, and
 * lifecycle events paired with On methods of matching handler shape. It enumerates only through
 * non-generic IEnumerable, so foreach over an IDataStoreBase reference yields object, and it is
 * IDisposable.
 */
using RalmeLia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace DallaVo.Data;

public interface IDataStoreBase : IEnumerable, IMapperTrackable, IDisposable
{
    void OnRowDeleting(object sender, DwRowChangeEventArgs e);

    void OnRowDeleted(object sender, DwRowChangeEventArgs e);

    void OnRetrieveStart(object sender, DwRetrieveEventArgs e);

    void OnRetrieveEnd(object sender, DwRetrieveEventArgs e);

    void OnUpdateStart(object sender, DwUpdateEventArgs e);

    void OnUpdateEnd(object sender, DwUpdateEventArgs e);

    event DwEventHandler<object, DwRowChangeEventArgs> RowDeleting;

    event DwEventHandler<object, DwRowChangeEventArgs> RowDeleted;

    event DwEventHandler<object, DwRetrieveEventArgs> RetrieveStart;

    event DwEventHandler<object, DwRetrieveEventArgs> RetrieveEnd;

    event DwEventHandler<object, DwUpdateEventArgs> UpdateStart;

    event DwEventHandler<object, DwUpdateEventArgs> UpdateEnd;

    int Index { get; }

    int TotalCount { get; }

    int FilteredCount { get; }

    int DeletedCount { get; }

    int ModifiedCount { get; }

    int RowCount { get; }

    IDwMeta DwMeta { get; }

    /// <summary>
    /// UpdateAsync() with no arguments binds to UpdateAsync(bool resetFlag = true). The token
    /// overloads either drop resetFlag entirely or require it, and the UpdateSqlStrategy overloads
    /// repeat the same four shapes.
    /// </summary>
    int Update(bool resetFlag = true);
    Task<int> UpdateAsync(bool resetFlag = true);
    Task<int> UpdateAsync(CancellationToken cancellationToken);
    Task<int> UpdateAsync(bool resetFlag, CancellationToken cancellationToken);
    int Update(UpdateSqlStrategy updateSqlStrategy, bool resetFlag = true);
    Task<int> UpdateAsync(UpdateSqlStrategy updateSqlStrategy, bool resetFlag = true);
    Task<int> UpdateAsync(UpdateSqlStrategy updateSqlStrategy, CancellationToken cancellationToken);
    Task<int> UpdateAsync(UpdateSqlStrategy updateSqlStrategy, bool resetFlag, CancellationToken cancellationToken);

    int ReselectRow(int row);

    Task<int> ReselectRowAsync(int row);

    Task<int> ReselectRowAsync(int row, CancellationToken cancellationToken);

    int Retrieve(params object[] arguments);

    /// <summary>
    /// A call with loose arguments binds to this params form, so RetrieveAsync(a, token) or
    /// RetrieveAsync(token) sends the token as a retrieval argument. The overload below is chosen
    /// only when the arguments are already an object[]. RetrieveByKeyAsync and RetrieveByPageAsync
    /// follow the same rule.
    /// </summary>
    Task<int> RetrieveAsync(params object[] arguments);

    Task<int> RetrieveAsync(object[] arguments, CancellationToken cancellationToken);

    int RetrieveByKey(params object[] parameters);

    Task<int> RetrieveByKeyAsync(params object[] parameters);

    Task<int> RetrieveByKeyAsync(object[] parameters, CancellationToken cancellationToken);    

    DataContext DataContext { get; set; }

    bool Sort();

    bool Filter();

    bool ResetUpdate();

    bool MoveNext();

    bool Reset();

    bool Validate();

    bool Validate(out List<ValidationResult> validationResults);

    string GetSqlSelect();

    bool SetSqlSelect(string statement, bool isValidation = true);
    
    int ImportEntry(IModelEntry entry);
    
    int ImportEntry(IEnumerable<IModelEntry> entries);

    IDataStoreBase GetChild(string name);

    IDwDataImporter GetDataImporter(DataFormat dataFormat);

    IDwDataExporter GetDataExporter(DataFormat dataFormat);

    IDataTemplate GetTemplate();

    IDataTemplate GetTemplate(string templateName, DataFormat dataFormat = DataFormat.Xml);

    /// <summary>
    /// The target is typed IDataStoreBase, so rows can go between a generic and a non-generic
    /// store. Source and target each name their own buffer.
    /// </summary>
    bool RowsCopy(int startrow, int endrow, DwBuffer copybuffer, IDataStoreBase targetdw, int beforerow, DwBuffer targetbuffer);

    bool RowsDiscard(int startrow, int endrow, DwBuffer bufferType);

    bool RowsMove(int startrow, int endrow, DwBuffer movebuffer, IDataStoreBase targetdw, int beforerow, DwBuffer targetbuffer);

    /// <summary>
    /// TValue appears only in the return type, so it is never inferred and every call names it, as
    /// GetItem&lt;decimal&gt;(row, column). GetItems works the same way.
    /// </summary>
    TValue GetItem<TValue>(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    TValue GetItem<TValue>(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false);

    IEnumerable<TValue> GetItems<TValue>(short column, DwBuffer bufferType = DwBuffer.Primary);

    IEnumerable<TValue> GetItems<TValue>(string column, DwBuffer bufferType = DwBuffer.Primary);

    PropertyState GetItemStatus(int row, short column, DwBuffer bufferType = DwBuffer.Primary);

    PropertyState GetItemStatus(int row, string column, DwBuffer bufferType = DwBuffer.Primary);

    bool SetItem(int row, short column, object value);

    bool SetItem(int row, string column, object value);

    bool SetItemStatus(int row, short column, DwBuffer bufferType, PropertyState status);

    bool SetItemStatus(int row, string column, DwBuffer bufferType, PropertyState status);

    int GetRowFromRowId(int rowid, DwBuffer bufferType = DwBuffer.Primary);

    int GetRowIdFromRow(int rownumber, DwBuffer bufferType = DwBuffer.Primary);

    bool SetRowStatus(int row, DwBuffer bufferType, ModelState modelState);

    ModelState GetRowStatus(int row, DwBuffer bufferType = DwBuffer.Primary);

    int RetrieveByPage(int currentIndex, int pageSize, params object[] arguments);
    Task<int> RetrieveByPageAsync(int currentIndex, int pageSize, params object[] arguments);
    Task<int> RetrieveByPageAsync(int currentIndex, int pageSize, object[] arguments, CancellationToken cancellationToken);
}
